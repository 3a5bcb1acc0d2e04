/*
 * Lets a script download a file while a ProgressForm shows progress. A script creates the object,
 * can register callbacks with SetHandler, then calls Start, which passes the URL, target path,
 * form and both callbacks to AppUtils.DownloadFile. Each callback calls a named procedure on a
 * script object, found by name ignoring case. A failure in that call is logged and not thrown
 * back.
 */
using System;
using System.IO;
using System.Linq;
using ScriptEngine.Machine.Contexts;
using ScriptEngine.Machine;
using Newtonsoft.Json;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    /// <summary>
    /// Контекст для загрузки файлов из сети
    /// </summary>
    [ContextClass("ЗагрузкаФайла", "FileDownload")]
    public class DownloadFileContext : AutoContext<DownloadFileContext>
    {
        /// <summary>
        /// One progress form per object, created in the constructor and passed to every Start call.
        /// </summary>
        private  INotificationForm _form;
        private Action<string> _action;
        private Action<string> _errorAction;
        
        public DownloadFileContext() : base(){
            _form = new ProgressForm();
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new DownloadFileContext();
        }
        
        public Action<string> Action => _action;

        /// <summary>
        /// Запуск загрузки    
        /// </summary>
        [ContextMethod("Запустить", "Start")]
        public void Start(string url, string filePath){
            // The callbacks passed are whatever SetHandler stored before this call, or null for a
            // kind that was never set.
            AppUtils.DownloadFile(url, filePath, _form, Action, _errorAction);

        }

        /// <summary>
        /// Установка обработчиков загрузки
        /// </summary>
        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler, IValue parameters, string errorHandler=""){
            
            // A null context leaves both callbacks unchanged. An empty handler name keeps the
            // earlier callback of that kind, so a second SetHandler call replaces only the ones it
            // names.
            if(context != null){
                if(!string.IsNullOrEmpty(handler)){
                    _action = s =>{
                        // Both callbacks capture the same parameters variable, so the first run
                        // that finds it null turns it into Undefined for every later run. The
                        // success callback ignores its string argument.
                        if(parameters == null)
                            parameters = ValueFactory.Create();
                        ExecuteHandler(context, handler, new []{parameters});
                    };
                }
                if(!string.IsNullOrEmpty(errorHandler)){
                    _errorAction = s =>{
                        if(parameters == null)
                            parameters = ValueFactory.Create();
                        // The error procedure gets the callback's string first and the parameters
                        // second, for example ("timeout", Undefined).
                        ExecuteHandler(context, errorHandler, new []{ValueFactory.Create(s), parameters});
                    };
                }
            }
        }
        private void ExecuteHandler(IRuntimeContextInstance context, string handler, IValue[] parameters){
            try{
                TurboApi.TraceDebug($"Запускаем обработчик {handler}...");

                var memberNames = context.GetMethods().ToList();
                // If two methods match the name ignoring case, SingleOrDefault throws, and that
                // ends in the catch below just as a missing method does.
                var handlerFunc = memberNames.SingleOrDefault(m =>m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));
                int handlerFuncIdx = memberNames.IndexOf(handlerFunc);
                if(handlerFuncIdx == -1){
                    throw new Exception($"Метод не найден: {handler}");
                }
                context.CallAsProcedure(handlerFuncIdx, parameters);
            }catch(Exception e){
                TurboApi.TraceError($"Ошибка при вызове обработчика. {handler}: {e}");
            }
        }
    }
}
