/*
 * Builds and verifies a two-character check code for serials made of three parts of 4, 7 and 2
 * characters drawn from a 27-symbol alphabet, and reads an expiry year, an expiry month and a
 * licence count from fixed positions in a serial. The constructor fills a square state table and a
 * final mapping table from the colon-separated strings, so an instance must be constructed before
 * any check method runs. All calls on that instance read the same tables. The first check symbol
 * comes from running a state machine over the whole serial, and the second from running it over a
 * reversed slice. A third symbol is a position-weighted sum mod 27 over the serial plus the first
 * two symbols. Add2CharsAsCheckDigit appends the first and third symbols to the last part, and
 * IsInputSerialNumberValid strips them and recomputes them; failures show up as the symbol I,
 * which lies outside the alphabet, or as -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JudgeInfoLib
{
    public class NeoSerialNumber
    {
        /////////////////////記号・エラーコード定義/////////////////////////////////////
        public readonly int[] EachCharNumbersExceptCheckDigit = { 4, 7, 2 };
        /// <summary>
        /// Positions in the concatenated 13-character serial whose values are summed to pick the
        /// start state: all of the first part (0 to 3), the last three of the second part (8 to 10)
        /// and both characters of the third (11, 12).
        /// </summary>
        public readonly int[] FirstStateCharIndex = { 0, 1, 2, 3, 8, 9, 10, 11, 12 };
        /// <summary>
        /// Number of check characters appended to the last part and later cut off again by
        /// IsInputSerialNumberValid.
        /// </summary>
        public readonly int CheckDigitNumber = 2;
        /// <summary>
        /// Row 0 of the state table; each symbol here is a state, read by its position in
        /// Ex27NumberStr rather than by its position in this string.
        /// </summary>
        public readonly string Status0Str = "B:C:Z:A:Y:9:X:8:F:W:7:V:6:H:U:5:J:4:K:S:3:L:R:2:M:1:0";
        public readonly string Ex27NumberStr = "0:1:2:3:4:5:6:7:8:9:A:B:C:F:H:J:K:L:M:R:S:U:V:W:X:Y:Z";
        /// <summary>
        /// Final mapping applied after a state-machine run: the end state's value indexes this list
        /// and the symbol found there becomes the check character.
        /// </summary>
        public readonly string LastTransionStr = "1:J:2:R:Z:V:0:W:S:K:L:8:H:B:A:Y:7:9:U:C:3:6:F:4:M:X:5";
        public readonly string Ex27ErrorStr = "I";
        public readonly char Ex27ErrorChar = 'I';
        public readonly int SuccessCode = 0;
        /// <summary>
        /// Returned by Ex27StrToInt for an unknown symbol and by the Get methods for malformed
        /// input.
        /// </summary>
        public readonly int ErrorCode = -1;
        ////////////////////機密//////////////////////////////////////////////////////
        public string[,] StateTransitionTable;
        public string[] Ex27Strs;
        public string[] LastTransitionTable;
        /////////////////////コンストラクタ・デストラクタ///////////////////////////////

        public NeoSerialNumber()
        {
            //ステートマシン用テーブル作成
            string[] Status0s, LastTransitionStrs;
            Status0s = Status0Str.Split(':');
            // Square because rows and columns both range over the 27 states, so GetLength(0) and
            // GetLength(1) are interchangeable in the loops below.
            StateTransitionTable = new string[Status0s.Length, Status0s.Length];
            Ex27Strs = Ex27NumberStr.Split(':');

            for (int col = 0; col < StateTransitionTable.GetLength(0); col++)
            {
                StateTransitionTable[0, col] = Status0s[col];
            }
            // Each row is the previous row rotated one place right, so entry [r, c] equals
            // Status0s[(c - r) mod 27]; for example [1, 0] is the last symbol of row 0 and [1, 1]
            // is its first.
            for (int row = 1; row < StateTransitionTable.GetLength(1); row++)
            {
                StateTransitionTable[row, 0]
                    = StateTransitionTable[row - 1, StateTransitionTable.GetLength(0) - 1];
                for (int col = 1; col < StateTransitionTable.GetLength(0); col++)
                {
                    StateTransitionTable[row, col] = StateTransitionTable[row - 1, col - 1];
                }
            }

            LastTransitionStrs = LastTransionStr.Split(':');
            LastTransitionTable = LastTransitionStrs;
        }

        ~NeoSerialNumber() { }
        //////////////////////プライベートメソッド//////////////////////////////////
        private string IntToEx27Str(int DecimalNumber)
        {
            // Maps a value 0 to 26 to its alphabet symbol; any other value, such as -1 from a
            // failed lookup, yields I.
            string strEx27 = Ex27ErrorStr;

            if ((0 <= DecimalNumber) && (DecimalNumber < Ex27Strs.Length))
            {
                strEx27 = Ex27Strs[DecimalNumber];
            }

            return strEx27;
        }// End of IntToEx27Str

        /// <summary>
        /// Linear, case-sensitive search of the alphabet: returns the index, or ErrorCode (-1) when
        /// the string is not exactly one of the 27 symbols, so lowercase letters are not found.
        /// </summary>
        private int Ex27StrToInt(string Ex27Str)
        {
            int decimalNumber = ErrorCode;

            for (int index = 0; index < Ex27Strs.Length; index++)
            {
                if (Ex27Strs[index] == Ex27Str)
                {
                    decimalNumber = index;
                    break;
                }
            }

            return decimalNumber;
        }// End of Ex27StrToInt

        /// <summary>
        /// True only for a single character that is an alphabet symbol; Length is read first, so
        /// null throws.
        /// </summary>
        private bool isEx27Str(string TargetStr)
        {
            return ((TargetStr.Length == 1) && (Ex27StrToInt(TargetStr) != ErrorCode)) ? true : false;
        }// End of isEx27Str

        /// <summary>
        /// An empty string gives false; otherwise true only if every character is an alphabet
        /// symbol.
        /// </summary>
        private bool isEx27StrInAllChars(string TargetStrs)
        {
            bool result = false;
            if (0 < TargetStrs.Length)
            {
                result = true;
                for (int index = 0; index < TargetStrs.Length; index++)
                {
                    if (!(isEx27Str(TargetStrs[index].ToString())))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }// End of is Ex27StrInAllChars
        //////////////////////パブリックメソッド//////////////////////////////////
        public string Add2CharsAsCheckDigit(string SerialNumberString)
        {
            string SerialNumberWithCheckDigit = Ex27ErrorStr;
            string SerialNumberStr = null;
            string[] ElementStrs = null;
            string Check1stStr = null;
            string Check2ndStr = null;


            // Upper-casing lets lowercase input match the uppercase alphabet; the input must use
            // '-' between parts and carry no check characters yet.
            SerialNumberStr = SerialNumberString.ToUpper();
            ElementStrs = SerialNumberStr.Split('-');

            if (isValidSerialNumberInAllParts(ElementStrs))
            {
                // Check1stStr starts null, so += leaves just the first symbol; the second symbol
                // is only fed into the third and is never appended.
                Check1stStr += get1stCheckEx27(ElementStrs);
                Check2ndStr = get2ndCheckEx27(ElementStrs, Check1stStr);
                Check1stStr += get3rdCheckEx27(ElementStrs, Check1stStr + Check2ndStr);
                // Both symbols go straight onto the last part with no separator, so 4-7-2 becomes
                // 4-7-4, the shape IsInputSerialNumberValid expects.
                SerialNumberWithCheckDigit = SerialNumberStr + Check1stStr;
            }
            return SerialNumberWithCheckDigit;
        }// End of Add2CharsAsCheckDigit

        /// <summary>
        /// Takes the parts already split, checks them as a complete 4-7-4 serial, cuts the two
        /// check characters off upper-cased copies and rebuilds the check chain, so the caller's
        /// array is left as given.
        /// </summary>
        public bool IsInputSerialNumberValid(string[] SerialParts)
        {
            bool result = false;
            string LastPartStr = null;
            string[] OneStrs = null;

            // A null array is rejected here; a null element would throw in ToUpper.
            if (null == SerialParts)
            {
                return result;
            }

            OneStrs = new string[SerialParts.Length];
            for (int index = 0; index < SerialParts.Length; index++)
            {
                OneStrs[index] = SerialParts[index].ToUpper();
            }
            
            if (isValidSerialNumberInAllParts(OneStrs, true))
            {
                string[] Check2ndcharsStr = new string[CheckDigitNumber];
                LastPartStr = OneStrs[OneStrs.Length - 1];
                for (int index = 0; index < CheckDigitNumber; index++)
                {
                    Check2ndcharsStr[index] = LastPartStr[LastPartStr.Length - CheckDigitNumber + index].ToString();
                }
                // The last part is cut back to its 2 data characters so every get method sees the
                // same input Add2CharsAsCheckDigit used.
                LastPartStr = LastPartStr.Remove(LastPartStr.Length - CheckDigitNumber);
                OneStrs[OneStrs.Length - 1] = LastPartStr;

                // The second stored character is compared with the third symbol, computed from the
                // first stored character plus a freshly computed second symbol, in the same way as
                // Add2CharsAsCheckDigit.
                if (Check2ndcharsStr[0] == get1stCheckEx27(OneStrs))
                {
                    string Ck2nd = get2ndCheckEx27(OneStrs, Check2ndcharsStr[0]);
                    if (Check2ndcharsStr[1] == get3rdCheckEx27(OneStrs, Check2ndcharsStr[0] + Ck2nd))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }// End of IsInputSerialNumberValid
        //////////////////Method for Input Validation Check////////////////////////////////////////
        private bool isValidSerialNumberInAllParts(string[] SerialParts, bool bIncludeCheckDigit = false)
        {
            bool result = false;
            if (isEqualEachPartsCharNumber(SerialParts, bIncludeCheckDigit))
            {
                result = true;
                foreach (string str in SerialParts)
                {
                    if (!(isDecimalDigitOrLetterString(str)))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }// End of isValidSerialNumberInAllParts

        /// <summary>
        /// Needs exactly three parts; the first two must be 4 and 7 long and the last 2, or 4 when
        /// bIncludeCheckDigit is true. A null array gives false, while a null element throws on
        /// Length.
        /// </summary>
        private bool isEqualEachPartsCharNumber(string[] SerialParts, bool bIncludeCheckDigit = false)
        {
            bool result = false;

            if ((null != SerialParts) && (SerialParts.Length == EachCharNumbersExceptCheckDigit.Length))
            {
                result = true;
                for (int index = 0; index < (SerialParts.Length - 1); index++)
                {
                    if (SerialParts[index].Length != EachCharNumbersExceptCheckDigit[index])
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                {
                    int iAddNum = bIncludeCheckDigit ? CheckDigitNumber : 0;
                    if (SerialParts[SerialParts.Length - 1].Length != (EachCharNumbersExceptCheckDigit[SerialParts.Length - 1] + iAddNum))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }//End of isEqualEachPartsCharNumber

        /// <summary>
        /// Null or empty gives false; any Unicode letter or digit passes.
        /// </summary>
        private bool isDecimalDigitOrLetterString(string Str)
        {
            bool result = false;
            if (!(string.IsNullOrEmpty(Str)))
            {
                result = true;
                foreach (var item in Str)
                {
                    if (!(Char.IsLetterOrDigit(item)))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }//End of isDecimalDigitOrLetterString
        //不正なシリアル番号の場合はIが返ってくる
        private string get1stCheckEx27(string[] SerialNumberStrs)
        {
            // Concatenates the parts (13 characters for a 4-7-2 serial), takes the start state
            // from the selected positions, runs the state machine over every character and maps
            // the end state through LastTransitionTable.
            string Checksum = Ex27ErrorStr;
            string SerialNumbers = null;
            string StartState = null;

            foreach (string ElementStr in SerialNumberStrs)
            {
                SerialNumbers += ElementStr;
            }

            StartState = get1stState(SerialNumbers);
            Checksum = getEx27StrForStateTransition(StartState, SerialNumbers);
            return changeLastState(Checksum);

        }// End of get1stCheckEx27

        private string get2ndCheckEx27(string[] SerialNumberStrs, string StartStateStr)
        {
            string Checksum = Ex27ErrorStr;
            string stateStr = null;
            string secondCheckStr = null;
            string reverceStr = null;
            string concatStr = null;


            if (2 <= SerialNumberStrs.Length)
            {
                stateStr = StartStateStr;
                // Joins the first two parts, drops their first two characters and reverses the
                // rest, so 11 characters become a 9-character event string; the start state is the
                // first check symbol.
                concatStr = (SerialNumberStrs[0] + SerialNumberStrs[1]);
                reverceStr = concatStr.Substring(2);
                char[] simpleArray = reverceStr.Reverse().ToArray();
                secondCheckStr = new string(simpleArray);

                Checksum = getEx27StrForStateTransition(stateStr, secondCheckStr);
            }
            return changeLastState(Checksum);

        }// End of get2ndCheckEx27

        private string get3rdCheckEx27(string[] SerialNumberStrs, string CheckCharsStr)
        {
            string Checksum = Ex27ErrorStr;
            string SerialNumbers = null;
            int Sum = 0;

            foreach (string ElementStr in SerialNumberStrs)
            {
                SerialNumbers += ElementStr;
            }
            SerialNumbers += CheckCharsStr;


            // Every character, including the two check symbols, must be an alphabet symbol, or the
            // result is I.
            if (isEx27StrInAllChars(SerialNumbers))
            {
                // Sum of each value times its 1-based position, then mod 27; for example "12"
                // gives 1*1 + 2*2 = 5, symbol 5. Unlike the other two symbols, this one gets no
                // final mapping.
                for (int index = 0; index < SerialNumbers.Length; index++)
                {
                    string Currentstr = SerialNumbers[index].ToString();
                    Sum += Ex27StrToInt(Currentstr) * (index + 1);
                }
                Checksum = IntToEx27Str(Sum % 27);
            }
            return Checksum;
        }// End of get3rdCheckEx27
        //不正なシリアル番号の場合はIが返ってくる
        private string getEx27StrForStateTransition(string Ex27StartState, string EventCharsStr)
        {
            string result = Ex27ErrorStr;
            string currentStateStr = "";
            int currentStateInt = 0;
            int eventInt = 0;

            if (1 != Ex27StartState.Length)
            {
                return result;
            }
            else if (0 >= EventCharsStr.Length)
            {
                return result;
            }
            else if (!(isEx27Str(Ex27StartState)))
            {
                return result;
            }
            else if (!(isEx27StrInAllChars(EventCharsStr)))
            {
                return result;
            }
            //初期状態
            currentStateInt = Ex27StrToInt(Ex27StartState);
            //ステートマシン実行
            for (int index = 0; index < EventCharsStr.Length; index++)
            {
                //ビット(文字)変換
                eventInt = Ex27StrToInt(EventCharsStr[index].ToString());
                //ステート変更
                currentStateStr = StateTransitionTable[currentStateInt, eventInt];
                // Table entries are symbols, so each one is turned back into its value to select
                // the next row; with the rotated rows the next state is Status0s[(event - state)
                // mod 27].
                currentStateInt = Ex27StrToInt(currentStateStr);
            }
            //最終状態をIntから文字化して戻す
            return IntToEx27Str(currentStateInt);
        }// End of getEx27StrForStateTransition
        //不正なシリアル番号の場合はIが返ってくる
        private string get1stState(string AllCharsSerialStr)
        {
            // Needs at least 13 characters so that index 12 exists; the values at the selected
            // positions are summed and reduced mod 27.
            string result = Ex27ErrorStr;
            int currentInt = 0;
            if ((AllCharsSerialStr.Length > FirstStateCharIndex.Max()) && (FirstStateCharIndex.Min() >= 0))
            {
                foreach (int index in FirstStateCharIndex)
                {
                    string currentStr = AllCharsSerialStr[index].ToString();
                    currentInt += Ex27StrToInt(currentStr);
                }
                result = IntToEx27Str(currentInt % 27);
            }
            return result;
        }// End of get1stState
        //不正なシリアル番号の場合はIが返ってくる
        private string changeLastState(string Ex27Str)
        {
            // Maps one symbol through LastTransitionTable by its alphabet value; I, or a string
            // longer than one character, comes back as I.
            string result = Ex27ErrorStr;
            if (1 == Ex27Str.Length)
            {
                int decimalInt = Ex27StrToInt(Ex27Str);
                if ((0 <= decimalInt) && (27 > decimalInt))
                {
                    result = LastTransitionTable[decimalInt];
                }
            }
            return result;
        }// End of changeLastState
        ////////////////////Methods to return license Info after checking serial//////////
        public int GetExpiringYear(string[] SerialStrs)
        {
            // Returns -1 when the parts are not 4-7-4 or contain non-alphabet symbols; check
            // characters are not verified here and input is not upper-cased.
            int expiringYear = ErrorCode;
            bool isValid = false;

            if (isEqualEachPartsCharNumber(SerialStrs, true))
            {
                isValid = true;
                for (int index = 0; index < SerialStrs.Length; index++)
                {
                    if (!(isEx27StrInAllChars(SerialStrs[index])))
                    {
                        isValid = false;
                        break;
                    }
                }

                if (isValid)
                {
                    // Characters 4 and 5 of the middle part are the year digits, for example '2'
                    // and '5' give 2025; if either is a letter (value 10 or more), the result is 0
                    // rather than -1.
                    string FirstYearCharacter = SerialStrs[1].Substring(4, 1);
                    int YearFirstNumber = Ex27StrToInt(FirstYearCharacter);
                    string SecondYearCharacter = SerialStrs[1].Substring(5, 1);
                    int YearSecondNumber = Ex27StrToInt(SecondYearCharacter);

                    if ((YearFirstNumber < 10) && (YearSecondNumber < 10))
                    {
                        expiringYear = (YearFirstNumber * 10 + YearSecondNumber) + 2000;
                    }
                    else
                    {
                        expiringYear = 0;
                    }
                }
            }

            return expiringYear;
        }//End of GetExpiringYear
        /// <summary>
        /// Uses the same format and alphabet checks as GetExpiringYear, with -1 on failure.
        /// </summary>
        public int GetExpiringMonth(string[] SerialStrs)
        {
            int expiringMonth = ErrorCode;
            bool isValid = false;

            if (isEqualEachPartsCharNumber(SerialStrs, true))
            {
                isValid = true;
                for (int index = 0; index < SerialStrs.Length; index++)
                {
                    if (!(isEx27StrInAllChars(SerialStrs[index])))
                    {
                        isValid = false;
                        break;
                    }
                }
                if (isValid)
                {
                    // Character 6 of the middle part holds the month as a symbol value, so A, B
                    // and C give 10, 11 and 12; values from 13 up leave -1, and a 0 symbol returns
                    // 0.
                    string ExpiringMonthChar = SerialStrs[1].Substring(6, 1);
                    int ExpiringMonthInt = Ex27StrToInt(ExpiringMonthChar);

                    if (ExpiringMonthInt < 13)
                    {
                        expiringMonth = ExpiringMonthInt;
                    }
                }
            }
            return expiringMonth;
        }//End of GetExpiringMonth
        public int GetLicenseCount(string[] SerialStrs)
        {
            int licenseCount = ErrorCode;
            bool isValid = false;

            if (isEqualEachPartsCharNumber(SerialStrs, true))
            {
                isValid = true;
                for (int index = 0; index < SerialStrs.Length; index++)
                {
                    if (!(isEx27StrInAllChars(SerialStrs[index])))
                    {
                        isValid = false;
                        break;
                    }
                }
                if (isValid)
                {
                    // Character 1 of the last part holds the count as a symbol value (0 to 26);
                    // when the first part marks a free-only item, the count is forced to 0.
                    string CountNumberStr = SerialStrs[2].Substring(1, 1);
                    if (IsOnlyFreeLicenseItem(SerialStrs[0]))
                    {
                        CountNumberStr = "0";
                    }
                    licenseCount = Ex27StrToInt(CountNumberStr);
                }
            }
            return licenseCount;
        }//End of GetLicenseCount

        public bool IsOnlyFreeLicenseItem(string SerialStr1st)
        {
            bool result = false;

            if (string.IsNullOrEmpty(SerialStr1st))
            {
                return result;
            }
            // Needs exactly 4 characters; only the first two are compared, against 01, 02 and 03.
            if (SerialStr1st.Count() != EachCharNumbersExceptCheckDigit[0])
            {
                return result;
            }

            string TargetStr = SerialStr1st.Substring(0, 2);
            if ((TargetStr == "01") || (TargetStr == "02") || (TargetStr == "03"))
            {
                result = true;
            }

            return result;
        }//End of IsOnlyFreeLicenseItem
    }
}
