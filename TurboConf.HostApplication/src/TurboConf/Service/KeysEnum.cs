using System;
using ScriptEngine;

namespace TurboConf.Service
{
    /// <summary>
    /// Maps script-visible key names to integer key codes, bound both as "Клавиши" and "Keys".
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true)]
    [EnumerationType("Клавиши", "Keys", true)]
    public enum KeysEnum
    {
        // Сводка:
        //     Битовый код для элемента KeyCode — маска клавиши без модификаторов.
        [EnumItem("KeyCode")]
        KeyCode = 65535,
        //
        // Сводка:
        //     Битовый код для элемента Modifiers — флаги, описывающие какие модификаторы клавиш
        //     (SHIFT, CTRL и ALT) нажаты.
        [EnumItem("Modifiers")]
        Modifiers = -65536,
        //
        // Сводка:
        //     Нажатая кнопка не распознана.
        [EnumItem("None")]
        None = 0,
        //
        // Сводка:
        //     Левая кнопка мыши.
        [EnumItem("LButton")]
        LButton = 1,
        //
        // Сводка:
        //     Правая кнопка мыши.
        [EnumItem("RButton")]
        RButton = 2,
        //
        // Сводка:
        //     Клавиша CANCEL.
        [EnumItem("Cancel")]
        Cancel = 3,
        //
        // Сводка:
        //     Средняя кнопка мыши (трех кнопочная мышь).
        [EnumItem("MButton")]
        MButton = 4,
        //
        // Сводка:
        //     Первая клавиша XBUTTON (кнопки X) мыши.
        [EnumItem("XButton1")]
        XButton1 = 5,
        //
        // Сводка:
        //     Вторая клавиша XBUTTON (кнопки X) мыши.
        [EnumItem("XButton2")]
        XButton2 = 6,
        //
        // Сводка:
        //     Клавиша BACKSPACE.
        [EnumItem("Back")]
        Back = 8,
        //
        // Сводка:
        //     Клавиша TAB.
        [EnumItem("Tab")]
        Tab = 9,
        //
        // Сводка:
        //     Клавиша LINEFEED.
        [EnumItem("LineFeed")]
        LineFeed = 10,
        //
        // Сводка:
        //     Клавиша CLEAR.
        [EnumItem("Clear")]
        Clear = 12,
        //
        // Сводка:
        //     Клавиша RETURN.
        [EnumItem("Return")]
        Return = 13,
        //
        // Сводка:
        //     Клавиша ENTER.
        [EnumItem("Enter")]
        Enter = Return,
        //
        // Сводка:
        //     Клавиша SHIFT.
        [EnumItem("ShiftKey")]
        ShiftKey = 16,
        //
        // Сводка:
        //     Клавиша CTRL.
        [EnumItem("ControlKey")]
        ControlKey = 17,
        //
        // Сводка:
        //     Клавиша ALT.
        [EnumItem("Menu")]
        Menu = 18,
        //
        // Сводка:
        //     Клавиша PAUSE.
        [EnumItem("Pause")]
        Pause = 19,
        //
        // Сводка:
        //     Клавиша CAPS LOCK.
        [EnumItem("Capital")]
        Capital = 20,
        //
        // Сводка:
        //     Клавиша CAPS LOCK.
        [EnumItem("CapsLock")]
        CapsLock = 20,
        //
        // Сводка:
        //     Клавиша IME Kana mode.
        [EnumItem("KanaMode")]
        KanaMode = 21,
        //
        // Сводка:
        //     Клавиша IME Hanguel mode (поддерживается для совместимости; Используйте KanaMode).
        [EnumItem("HanguelMode")]
        HanguelMode = 21,
        //
        // Сводка:
        //     Клавиша IME Hangul mode.
        [EnumItem("HangulMode")]
        HangulMode = 21,
        //
        // Сводка:
        //     Клавиша IME Junja mode.
        [EnumItem("JunjaMode")]
        JunjaMode = 23,
        //
        // Сводка:
        //     Клавиша IME final mode.
        [EnumItem("FinalMode")]
        FinalMode = 24,
        //
        // Сводка:
        //     Клавиша IME Hanja mode.
        [EnumItem("HanjaMode")]
        HanjaMode = 25,
        //
        // Сводка:
        //     Клавиша IME Kanji mode.
        [EnumItem("KanjiMode")]
        KanjiMode = 25,
        //
        // Сводка:
        //     Клавиша ESC.
        [EnumItem("Escape")]
        Escape = 27,
        //
        // Сводка:
        //     Клавиша IME convert.
        [EnumItem("IMEConvert")]
        IMEConvert = 28,
        //
        // Сводка:
        //     Клавиша IME nonconvert.
        [EnumItem("IMENonconvert")]
        IMENonconvert = 29,
        //
        // Сводка:
        //     Клавиша IME accept.
        [EnumItem("IMEAccept")]
        IMEAccept = 30,
        //
        // Сводка:
        //     Устарело. Клавиша IME accept.
        [EnumItem("IMEAceept")]
        IMEAceept = IMEAccept,
        //
        // Сводка:
        //     Клавиша IME mode change.
        [EnumItem("IMEModeChange")]
        IMEModeChange = 31,
        //
        // Сводка:
        //     Клавиша ПРОБЕЛ.
        [EnumItem("Space")]
        Space = 32,
        //
        // Сводка:
        //     Клавиша PAGE UP.
        [EnumItem("Prior")]
        Prior = 33,
        //
        // Сводка:
        //     Клавиша PAGE UP.
        [EnumItem("PageUp")]
        PageUp = Prior,
        //
        // Сводка:
        //     Клавиша PAGE DOWN.
        [EnumItem("Next")]
        Next = 34,
        //
        // Сводка:
        //     Клавиша PAGE DOWN.
        [EnumItem("PageDown")]
        PageDown = Next,
        //
        // Сводка:
        //     Клавиша END.
        [EnumItem("End")]
        End = 35,
        //
        // Сводка:
        //     Клавиша HOME.
        [EnumItem("Home")]
        Home = 36,
        //
        // Сводка:
        //     Клавиша со стрелкой влево.
        [EnumItem("Left")]
        Left = 37,
        //
        // Сводка:
        //     Клавиша со стрелкой вверх.
        [EnumItem("Up")]
        Up = 38,
        //
        // Сводка:
        //     Клавиша со стрелкой вправо.
        [EnumItem("Right")]
        Right = 39,
        //
        // Сводка:
        //     Клавиша со стрелкой вниз.
        [EnumItem("Down")]
        Down = 40,
        //
        // Сводка:
        //     Клавиша SELECT.
        [EnumItem("Select")]
        Select = 41,
        //
        // Сводка:
        //     Клавиша PRINT.
        [EnumItem("Print")]
        Print = 42,
        //
        // Сводка:
        //     Клавиша EXECUTE.
        [EnumItem("Execute")]
        Execute = 43,
        //
        // Сводка:
        //     Клавиша PRINT SCREEN.
        [EnumItem("Snapshot")]
        Snapshot = 44,
        //
        // Сводка:
        //     Клавиша PRINT SCREEN.
        [EnumItem("PrintScreen")]
        PrintScreen = Snapshot,
        //
        // Сводка:
        //     Клавиша INS.
        [EnumItem("Insert")]
        Insert = 45,
        //
        // Сводка:
        //     Клавиша DEL.
        [EnumItem("Delete")]
        Delete = 46,
        //
        // Сводка:
        //     Клавиша HELP.
        [EnumItem("Help")]
        Help = 47,
        //
        // Сводка:
        //     Клавиша 0.
        [EnumItem("D0")]
        D0 = 48,
        //
        // Сводка:
        //     Клавиша 1.
        [EnumItem("D1")]
        D1 = 49,
        //
        // Сводка:
        //     Клавиша 2.
        [EnumItem("D2")]
        D2 = 50,
        //
        // Сводка:
        //     Клавиша 3.
        [EnumItem("D3")]
        D3 = 51,
        //
        // Сводка:
        //     Клавиша 4.
        [EnumItem("D4")]
        D4 = 52,
        //
        // Сводка:
        //     Клавиша 5.
        [EnumItem("D5")]
        D5 = 53,
        //
        // Сводка:
        //     Клавиша 6.
        [EnumItem("D6")]
        D6 = 54,
        //
        // Сводка:
        //     Клавиша 7.
        [EnumItem("D7")]
        D7 = 55,
        //
        // Сводка:
        //     Клавиша 8.
        [EnumItem("D8")]
        D8 = 56,
        //
        // Сводка:
        //     Клавиша 9.
        [EnumItem("D9")]
        D9 = 57,
        //
        // Сводка:
        //     Клавиша A.
        [EnumItem("A")]
        A = 65,
        //
        // Сводка:
        //     Клавиша B.
        [EnumItem("B")]
        B = 66,
        //
        // Сводка:
        //     Клавиша C.
        [EnumItem("C")]
        C = 67,
        //
        // Сводка:
        //     Клавиша D.
        [EnumItem("D")]
        D = 68,
        //
        // Сводка:
        //     Клавиша E.
        [EnumItem("E")]
        E = 69,
        //
        // Сводка:
        //     Клавиша F.
        [EnumItem("F")]
        F = 70,
        //
        // Сводка:
        //     Клавиша G.
        [EnumItem("G")]
        G = 71,
        //
        // Сводка:
        //     Клавиша H.
        [EnumItem("H")]
        H = 72,
        //
        // Сводка:
        //     Клавиша I.
        [EnumItem("I")]
        I = 73,
        //
        // Сводка:
        //     Клавиша J.
        [EnumItem("J")]
        J = 74,
        //
        // Сводка:
        //     Клавиша K.
        [EnumItem("K")]
        K = 75,
        //
        // Сводка:
        //     Клавиша L.
        [EnumItem("L")]
        L = 76,
        //
        // Сводка:
        //     Клавиша M.
        [EnumItem("M")]
        M = 77,
        //
        // Сводка:
        //     Клавиша N.
        [EnumItem("N")]
        N = 78,
        //
        // Сводка:
        //     Клавиша O.
        [EnumItem("O")]
        O = 79,
        //
        // Сводка:
        //     Клавиша P.
        [EnumItem("P")]
        P = 80,
        //
        // Сводка:
        //     Клавиша Q.
        [EnumItem("Q")]
        Q = 81,
        //
        // Сводка:
        //     Клавиша R.
        [EnumItem("R")]
        R = 82,
        //
        // Сводка:
        //     Клавиша S.
        [EnumItem("S")]
        S = 83,
        //
        // Сводка:
        //     Клавиша T.
        [EnumItem("T")]
        T = 84,
        //
        // Сводка:
        //     Клавиша U.
        [EnumItem("U")]
        U = 85,
        //
        // Сводка:
        //     Клавиша V.
        [EnumItem("V")]
        V = 86,
        //
        // Сводка:
        //     Клавиша W.
        [EnumItem("W")]
        W = 87,
        //
        // Сводка:
        //     Клавиша X.
        [EnumItem("X")]
        X = 88,
        //
        // Сводка:
        //     Клавиша Y.
        [EnumItem("Y")]
        Y = 89,
        //
        // Сводка:
        //     Клавиша Z.
        [EnumItem("Z")]
        Z = 90,
        //
        // Сводка:
        //     Левая клавиша с логотипом Windows (Natural Keyboard).
        [EnumItem("LWin")]
        LWin = 91,
        //
        // Сводка:
        //     Правая клавиша с логотипом Windows (Natural Keyboard).
        [EnumItem("RWin")]
        RWin = 92,
        //
        // Сводка:
        //     Клавиша Приложение (Natural Keyboard).
        [EnumItem("Apps")]
        Apps = 93,
        //
        // Сводка:
        //     Компьютерная клавиша Sleep.
        [EnumItem("Sleep")]
        Sleep = 95,
        //
        // Сводка:
        //     Клавиша 0 на цифровой клавиатуре.
        [EnumItem("NumPad0")]
        NumPad0 = 96,
        //
        // Сводка:
        //     Клавиша 1 на цифровой клавиатуре.
        [EnumItem("NumPad1")]
        NumPad1 = 97,
        //
        // Сводка:
        //     Клавиша 2 на цифровой клавиатуре.
        [EnumItem("NumPad2")]
        NumPad2 = 98,
        //
        // Сводка:
        //     Клавиша 3 на цифровой клавиатуре.
        [EnumItem("NumPad3")]
        NumPad3 = 99,
        //
        // Сводка:
        //     Клавиша 4 на цифровой клавиатуре.
        [EnumItem("NumPad4")]
        NumPad4 = 100,
        //
        // Сводка:
        //     Клавиша 5 на цифровой клавиатуре.
        [EnumItem("NumPad5")]
        NumPad5 = 101,
        //
        // Сводка:
        //     Клавиша 6 на цифровой клавиатуре.
        [EnumItem("NumPad6")]
        NumPad6 = 102,
        //
        // Сводка:
        //     Клавиша 7 на цифровой клавиатуре.
        [EnumItem("NumPad7")]
        NumPad7 = 103,
        //
        // Сводка:
        //     Клавиша 8 на цифровой клавиатуре.
        [EnumItem("NumPad8")]
        NumPad8 = 104,
        //
        // Сводка:
        //     Клавиша 9 на цифровой клавиатуре.
        [EnumItem("NumPad9")]
        NumPad9 = 105,
        //
        // Сводка:
        //     Клавиша умножения на цифровой клавиатуре.
        [EnumItem("Multiply")]
        Multiply = 106,
        //
        // Сводка:
        //     Клавиша сложения на цифровой клавиатуре.
        [EnumItem("Add")]
        Add = 107,
        //
        // Сводка:
        //     Клавиша-разделитель на цифровой клавиатуре.
        [EnumItem("Separator")]
        Separator = 108,
        //
        // Сводка:
        //     Клавиша вычитания на цифровой клавиатуре.
        [EnumItem("Subtract")]
        Subtract = 109,
        //
        // Сводка:
        //     Клавиша точки на цифровой клавиатуре.
        [EnumItem("Decimal")]
        Decimal = 110,
        //
        // Сводка:
        //     Клавиша деления на цифровой клавиатуре.
        [EnumItem("Divide")]
        Divide = 111,
        //
        // Сводка:
        //     Клавиша F1.
        [EnumItem("F1")]
        F1 = 112,
        //
        // Сводка:
        //     Клавиша F2.
        [EnumItem("F2")]
        F2 = 113,
        //
        // Сводка:
        //     Клавиша F3.
        [EnumItem("F3")]
        F3 = 114,
        //
        // Сводка:
        //     Клавиша F4.
        [EnumItem("F4")]
        F4 = 115,
        //
        // Сводка:
        //     Клавиша F5.
        [EnumItem("F5")]
        F5 = 116,
        //
        // Сводка:
        //     Клавиша F6.
        [EnumItem("F6")]
        F6 = 117,
        //
        // Сводка:
        //     Клавиша F7.
        [EnumItem("F7")]
        F7 = 118,
        //
        // Сводка:
        //     Клавиша F8.
        [EnumItem("F8")]
        F8 = 119,
        //
        // Сводка:
        //     Клавиша F9.
        [EnumItem("F9")]
        F9 = 120,
        //
        // Сводка:
        //     Клавиша F10.
        [EnumItem("F10")]
        F10 = 121,
        //
        // Сводка:
        //     Клавиша F11.
        [EnumItem("F11")]
        F11 = 122,
        //
        // Сводка:
        //     Клавиша F12.
        [EnumItem("F12")]
        F12 = 123,
        //
        // Сводка:
        //     Клавиша F13.
        [EnumItem("F13")]
        F13 = 124,
        //
        // Сводка:
        //     Клавиша F14.
        [EnumItem("F14")]
        F14 = 125,
        //
        // Сводка:
        //     Клавиша F15.
        [EnumItem("F15")]
        F15 = 126,
        //
        // Сводка:
        //     Клавиша F16.
        [EnumItem("F16")]
        F16 = 127,
        //
        // Сводка:
        //     Клавиша F17.
        [EnumItem("F17")]
        F17 = 128,
        //
        // Сводка:
        //     Клавиша F18.
        [EnumItem("F18")]
        F18 = 129,
        //
        // Сводка:
        //     Клавиша F19.
        [EnumItem("F19")]
        F19 = 130,
        //
        // Сводка:
        //     Клавиша F20.
        [EnumItem("F20")]
        F20 = 131,
        //
        // Сводка:
        //     Клавиша F21.
        [EnumItem("F21")]
        F21 = 132,
        //
        // Сводка:
        //     Клавиша F22.
        [EnumItem("F22")]
        F22 = 133,
        //
        // Сводка:
        //     Клавиша F23.
        [EnumItem("F23")]
        F23 = 134,
        //
        // Сводка:
        //     Клавиша F24.
        [EnumItem("F24")]
        F24 = 135,
        //
        // Сводка:
        //     Клавиша NUM LOCK.
        [EnumItem("NumLock")]
        NumLock = 144,
        //
        // Сводка:
        //     Клавиша SCROLL LOCK.
        [EnumItem("Scroll")]
        Scroll = 145,
        //
        // Сводка:
        //     Левая клавиша SHIFT.
        [EnumItem("LShiftKey")]
        LShiftKey = 160,
        //
        // Сводка:
        //     Правая клавиша SHIFT.
        [EnumItem("RShiftKey")]
        RShiftKey = 161,
        //
        // Сводка:
        //     Левая клавиша CTRL.
        //
        // Замечания:
        //     Этот член не распознается методом KeyDown и KeyUp. Вместо этого используется
        //     KeyCode, который содержит значение Mod. Если вы хотите оба значения из последних,
        //     попробуйте следующий код: "(m.KeyData & ControlKey) == ControlKey".
        [EnumItem("LControlKey")]
        LControlKey = 162,
        //
        // Сводка:
        //     Правая клавиша CTRL.
        //
        // Замечания:
        //     Этот член не распознается методом KeyDown и KeyUp. Вместо этого используется
        //     KeyCode, который содержит значение Mod. Если вы хотите оба значения из последних,
        //     попробуйте следующий код: "(m.KeyData & ControlKey) == ControlKey".
        [EnumItem("RControlKey")]
        RControlKey = 163,
        //
        // Сводка:
        //     Левая клавиша ALT.
        [EnumItem("LMenu")]
        LMenu = 164,
        //
        // Сводка:
        //     Правая клавиша ALT.
        [EnumItem("RMenu")]
        RMenu = 165,
        //
        // Сводка:
        //     Браузер— клавиша Назад.
        [EnumItem("BrowserBack")]
        BrowserBack = 166,
        //
        // Сводка:
        //     Браузер— клавиша Вперед
        [EnumItem("BrowserForward")]
        BrowserForward = 167,
        //
        // Сводка:
        //     Браузер — клавиша Обновить.
        [EnumItem("BrowserRefresh")]
        BrowserRefresh = 168,
        //
        // Сводка:
        //     Браузер— клавиша Стоп.
        [EnumItem("BrowserStop")]
        BrowserStop = 169,
        //
        // Сводка:
        //     Браузер— клавиша Поиск.
        [EnumItem("BrowserSearch")]
        BrowserSearch = 170,
        //
        // Сводка:
        //     Браузер— клавиша Избранное.
        [EnumItem("BrowserFavorites")]
        BrowserFavorites = 171,
        //
        // Сводка:
        //     Браузер— клавиша Начальная страница.
        [EnumItem("BrowserHome")]
        BrowserHome = 172,
        //
        // Сводка:
        //     Клавиша Отключение звука.
        [EnumItem("VolumeMute")]
        VolumeMute = 173,
        //
        // Сводка:
        //     Клавиша уменьшения громкости.
        [EnumItem("VolumeDown")]
        VolumeDown = 174,
        //
        // Сводка:
        //     Клавиша увеличения громкости.
        [EnumItem("VolumeUp")]
        VolumeUp = 175,
        //
        // Сводка:
        //     Клавиша Следующий трек.
        [EnumItem("MediaNextTrack")]
        MediaNextTrack = 176,
        //
        // Сводка:
        //     Клавиша Пердыдущий трек.
        [EnumItem("MediaPreviousTrack")]
        MediaPreviousTrack = 177,
        //
        // Сводка:
        //     Клавиша Стоп.
        [EnumItem("MediaStop")]
        MediaStop = 178,
        //
        // Сводка:
        //     Клавиша Воспроиведение/Пауза.
        [EnumItem("MediaPlayPause")]
        MediaPlayPause = 179,
        //
        // Сводка:
        //     Клавиша Почта.
        [EnumItem("LaunchMail")]
        LaunchMail = 180,
        //
        // Сводка:
        //     Клавиша выбора медиа.
        [EnumItem("SelectMedia")]
        SelectMedia = 181,
        //
        // Сводка:
        //     Клавиша 1 запуска приложения.
        [EnumItem("LaunchApplication1")]
        LaunchApplication1 = 182,
        //
        // Сводка:
        //     Клавиша 2 запуска приложения.
        [EnumItem("LaunchApplication2")]
        LaunchApplication2 = 183,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ ';:'
        [EnumItem("OemSemicolon")]
        OemSemicolon = 186,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem1")]
        Oem1 = OemSemicolon,
        //
        // Сводка:
        //     Для любой страны/региона, Символ '+'ключ.
        [EnumItem("Oemplus")]
        Oemplus = 187,
        //
        // Сводка:
        //     Для любой страны/региона, Символ ','ключ.
        [EnumItem("Oemcomma")]
        Oemcomma = 188,
        //
        // Сводка:
        //     Для любой страны/региона, Символ '-'ключ.
        [EnumItem("OemMinus")]
        OemMinus = 189,
        //
        // Сводка:
        //     Для любой страны или региона, символ '.' ключ.
        [EnumItem("OemPeriod")]
        OemPeriod = 190,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ '/?'.
        [EnumItem("OemQuestion")]
        OemQuestion = 191,
        //
        // Сводка:
        //     используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem2")]
        Oem2 = OemQuestion,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ '`~'.
        [EnumItem("Oemtilde")]
        Oemtilde = 192,
        //
        // Сводка:
        //     Устарело. Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem3")]
        Oem3 = Oemtilde,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ '[{'.
        [EnumItem("OemOpenBrackets")]
        OemOpenBrackets = 219,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem4")]
        Oem4 = OemOpenBrackets,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ '\|'.
        [EnumItem("OemPipe")]
        OemPipe = 220,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem5")]
        Oem5 = OemPipe,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ ']}'.
        [EnumItem("OemCloseBrackets")]
        OemCloseBrackets = 221,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem6")]
        Oem6 = OemCloseBrackets,
        //
        // Сводка:
        //     Используется для различных знаков препинания. Для клавиатуры США это ключ ''"''.
        [EnumItem("OemQuotes")]
        OemQuotes = 222,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem7")]
        Oem7 = OemQuotes,
        //
        // Сводка:
        //     Используется для пунктов дистрибутивных компьютеров.
        [EnumItem("Oem8")]
        Oem8 = 223,
        //
        // Сводка:
        //     Клавиша с символами < и >
        [EnumItem("OemBackslash")]
        OemBackslash = 226,
        //
        // Сводка:
        //     Клавиша с символами < и >
        [EnumItem("Oem102")]
        Oem102 = OemBackslash,
        //
        // Сводка:
        //     Клавиша IME PROCESS.
        [EnumItem("ProcessKey")]
        ProcessKey = 229,
        //
        // Сводка:
        //     Используется для пропуска символов Unicode, как будто они были нажатием клавиши.
        //     Значение VK_PACKET — это нижнее слово 32-битового виртуального кода ключа, которые
        //     используются для методов ввода, для которых не клавиатура.
        [EnumItem("Packet")]
        Packet = 231,
        //
        // Сводка:
        //     Клавиша Атт. (OEM-specific).
        [EnumItem("Attn")]
        Attn = 246,
        //
        // Сводка:
        //     Клавиша CrSel (OEM-specific).
        [EnumItem("Crsel")]
        Crsel = 247,
        //
        // Сводка:
        //     Клавиша ExSel (OEM-specific).
        [EnumItem("Exsel")]
        Exsel = 248,
        //
        // Сводка:
        //     Клавиша EReset Eof (OEM-specific).
        [EnumItem("EraseEof")]
        EraseEof = 249,
        //
        // Сводка:
        //     Клавиша Play.
        [EnumItem("Play")]
        Play = 250,
        //
        // Сводка:
        //     Клавиша Zoom.
        [EnumItem("Zoom")]
        Zoom = 251,
        //
        // Сводка:
        //     Постоянная, зарезервирована для использования в будущем.
        [EnumItem("NoName")]
        NoName = 252,
        //
        // Сводка:
        //     Клавиша PA1 (OEM-specific).
        [EnumItem("Pa1")]
        Pa1 = 253,
        //
        // Сводка:
        //     Клавиша Clear (OEM-specific).
        [EnumItem("OemClear")]
        OemClear = 254,
        //
        // Сводка:
        //     Битовый код для элемента Shift. Значение константы — 65536.
        [EnumItem("Shift")]
        Shift = 65536,
        //
        // Сводка:
        //     Битовый код для элемента Control. Значение константы — 131072.
        [EnumItem("Control")]
        Control = 131072,
        //
        // Сводка:
        //     Бит для элемента Alt. Значение константы: 262144.
        [EnumItem("Alt")]
        Alt = 262144
    }
}
