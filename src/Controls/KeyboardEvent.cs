/*
 * Defines the key sets for an on-screen keyboard, split into alphabet, symbol and control groups,
 * with each member holding a numeric key code; KeyButtonTypes names the three groups.
 */
namespace PrideTro.Controls
{
    public enum KeyButtonTypes
    {
        Symbol,
        Alphabet,
        Control
    }


    public enum AlphabetKeys
    {
        /// <summary>
        /// Values are the ASCII codes of the uppercase letters, so A is 0x41 and each next letter
        /// adds one, up to Z at 0x5A.
        /// </summary>
        A = 0x41,
        B = 0x42,
        C = 0x43,
        D = 0x44,
        E = 0x45,
        F = 0x46,
        G = 0x47,
        H = 0x48,
        I = 0x49,
        J = 0x4A,
        K = 0x4B,
        L = 0x4C,
        M = 0x4D,
        N = 0x4E,
        O = 0x4F,
        P = 0x50,
        Q = 0x51,
        R = 0x52,
        S = 0x53,
        T = 0x54,
        U = 0x55,
        V = 0x56,
        W = 0x57,
        X = 0x58,
        Y = 0x59,
        Z = 0x5A,
    }

    public enum SymbolKeys
    {
        /// <summary>
        /// Each value is the ASCII code of the character in its trailing comment; None takes 0x20,
        /// the space character, and D0 to D9 are the digits 0x30 to 0x39.
        /// </summary>
        None = 0x20,
        Tilde = 0x7E,                   //~
        BackQuote = 0x60,               //`
        ExclamationMark = 0x21,         //!
        Ampersat = 0x40,                //@
        Hash = 0x23,                    //#
        DollarSign = 0x24,              //$
        Percent = 0x25,                 //%
        Caret = 0x5E,                   //^
        Ampersand = 0x26,               //&
        Asterisk = 0x2A,                //*
        LeftParenthesis = 0x28,         //(
        RightParenthesis = 0x29,        //)    
        Dash = 0x2D,                    //-
        UnderScore = 0x5F,              //_
        Plus = 0x2B,                    //+
        Equal = 0x3D,                   //=

        LeftCurlyBracket = 0x7B,        //{
        RightCurlyBracket = 0x7D,       //}
        LeftSuqareBracket = 0x5B,       //[
        RightSuqareBracket = 0x5D,      //]

        Or = 0x7C,                      //|
        BackSlash = 0x5C,               //\
        Colon = 0x3A,                   //:
        Semicolon = 0x3B,               //;
        Quote = 0x22,                   //"
        SingleQuote = 0x27,             //'
        LessThan = 0x3C,                //<
        GraterThan = 0x3E,              //>
        Comma = 0x2C,                   //,
        Dot = 0x2E,                     //.
        Question = 0x3F,                //?
        Slash = 0x2F,                   ///    

        D0 = 0x30,
        D1 = 0x31,
        D2 = 0x32,
        D3 = 0x33,
        D4 = 0x34,
        D5 = 0x35,
        D6 = 0x36,
        D7 = 0x37,
        D8 = 0x38,
        D9 = 0x39,
    }

    public enum ControlKeys
    {
        /// <summary>
        /// These values follow Windows virtual-key codes rather than characters, and several
        /// collide with SymbolKeys values, e.g. Delete 0x2E equals Dot and PageUp 0x21 equals
        /// ExclamationMark, so the enum type, not the number alone, tells which key is meant.
        /// </summary>
        Backspace = 0x8,
        Tab = 0x9,
        Enter = 0x0D,
        Control = 0x11,  
        Alt = 0x12,
        Eacape = 0x1B,
        Delete = 0x2E,
        Space = 0x20,


        PageUp = 0x21,     //Page Up key   
        PageDown = 0x22,   //Page Down key 
        /// <summary>
        /// The arrow keys 0x25 to 0x28 share their values with Percent, Ampersand, SingleQuote and
        /// LeftParenthesis.
        /// </summary>
        LeftArrow = 0x25,  //Left Arrow key 
        UpArrow = 0x26,    //Up Arrow key 
        RightArrow = 0x27, //Right Arrow key 
        DownArrow = 0x28,  //Down Arrow key 
        Insert = 0x2D,     //Insert key 
        Decimal = 0x6E,    //Decimal key 
    }
}
