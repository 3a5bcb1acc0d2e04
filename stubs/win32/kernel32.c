/* Stand-in for the Windows kernel32.dll, built as libkernel32.dll.so for Mono (the program's
   .config maps kernel32.dll to it): SetDllDirectory has no search path to change here. */
int SetDllDirectory(const char *pathName) { return 1; }
