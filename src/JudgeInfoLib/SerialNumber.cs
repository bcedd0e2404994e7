/*
 * Decides whether a serial entered for a package id is acceptable, choosing a serial format by
 * which id list the package falls in. GetSerialType maps an id to a type code 1 to 5 using fixed
 * lists and two caller lists, and IsValidSerialNumber dispatches on that code. Type 1 needs no
 * serial, types 2 and 3 are plain digit strings, type 4 is a colon-separated 4:7:4 form checked
 * against package attributes plus a CRC for P serials, and type 5 goes to NeoSerialNumber. The XML
 * arguments are file paths or URIs given to XmlReader.Create, and each attribute lookup reads the
 * file again. CouldBePastSerialNumber and GetPassedReleaseId handle an older 4:7:4 serial offered
 * together with a newer one, and find the earlier release id the older serial belongs to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace JudgeInfoLib
{
    public class SerialNumber
    {
        /// <summary>
        /// Ids here get type 1, which IsValidSerialNumber accepts without looking at the serial.
        /// </summary>
        private ReadOnlyCollection<string> NoSerialPackageId = Array.AsReadOnly(new string[] { "134", "135", "136", "137", "341", "342", "441", "442", "351", "451" });
        private readonly ReadOnlyCollection<string> FiveFiguresPackageId = Array.AsReadOnly(new string[] { "113" });
        /// <summary>
        /// Type 3 ids; each one also sits in one of the three lists below that fix the first digit
        /// and in one of the four lists that fix the second digit.
        /// </summary>
        private readonly ReadOnlyCollection<string> SixFiguresPackageId = Array.AsReadOnly(new string[] { "114", "115", "116", "101", "301", "302", "303", "401", "402", "403" });
        private readonly ReadOnlyCollection<string> SixFiguresPackage97Id = Array.AsReadOnly(new string[] { "114", "301", "401" });
        private readonly ReadOnlyCollection<string> SixFiguresPackage98Id = Array.AsReadOnly(new string[] { "115", "302", "402" });
        private readonly ReadOnlyCollection<string> SixFiguresPackage99Id = Array.AsReadOnly(new string[] { "116", "303", "403", "101" });
        private readonly ReadOnlyCollection<string> SixFiguresPackageMathId = Array.AsReadOnly(new string[] { "114", "115", "116" });
        private readonly ReadOnlyCollection<string> SixFiguresPackagePhysId = Array.AsReadOnly(new string[] { "301", "302", "303" });
        private readonly ReadOnlyCollection<string> SixFiguresPackageChemId = Array.AsReadOnly(new string[] { "401", "402", "403" });
        private readonly ReadOnlyCollection<string> SixFiguresPackageJuniorMathId = Array.AsReadOnly(new string[] { "101" });
        private readonly ReadOnlyCollection<string> SerialNumberNendoPlus1Id = Array.AsReadOnly(new string[] { "112" });
        /// <summary>
        /// Ids whose serial year digit is one less than the second character of the package's Nendo
        /// attribute; see isValidSerialElement3Boxes.
        /// </summary>
        private readonly ReadOnlyCollection<string> SerialNumberNendoMinus1Id = Array.AsReadOnly(new string[] { "157", "167" });

        /// <summary>
        /// Lists are checked in a fixed order, so an id found in more than one list takes the
        /// earliest type; -1 means an empty id or no match. The two caller lists are enumerated
        /// only when the fixed lists miss, and they must then be non-null.
        /// </summary>
        public static int GetSerialType(string Id, List<string> OldStdbIds, List<string> NowStdbIds)
        {
            int serialType = -1;
            SerialNumber Serial_Number = new SerialNumber();

            if (string.IsNullOrEmpty(Id))
            {
                return serialType;
            }

            if (Serial_Number.isIdExistsInIdArray(Id, Serial_Number.NoSerialPackageId))
            {
                serialType = 1;
            }
            else if (Serial_Number.isIdExistsInIdArray(Id, Serial_Number.FiveFiguresPackageId))
            {
                serialType = 2;
            }
            else if (Serial_Number.isIdExistsInIdArray(Id, Serial_Number.SixFiguresPackageId))
            {
                serialType = 3;
            }
            else if (Serial_Number.isIdExistsInIdArray(Id, OldStdbIds))
            {
                serialType = 4;
            }
            else if (Serial_Number.isIdExistsInIdArray(Id, NowStdbIds))
            {
                serialType = 5;
            }
            return serialType;
        }
        /// <summary>
        /// Any type code outside 1 to 5, including -1 from GetSerialType, gives false; only the XML
        /// path that belongs to the type is read.
        /// </summary>
        public bool IsValidSerialNumber(string SelectedId, string NowInstallPackageXml, string OldStdbIdXml, string SerialNumberString, int SerialNumberType)
        {
            bool result = false;

            switch (SerialNumberType)
            {
                case 1:
                    result = true;
                    break;
                case 2:
                case 3:
                    result = isValidSerialElement1Box(SelectedId, SerialNumberString, SerialNumberType);
                    break;
                case 4:
                    result = isValidSerialElement3Boxes(SelectedId, OldStdbIdXml, SerialNumberString);
                    break;
                case 5:
                    result = isValidSerialElementNeoType(SelectedId, NowInstallPackageXml, SerialNumberString);
                    break;
            }

            return result;
        }
        /// <summary>
        /// Checks format and group only: the first part must equal the GroupNo of Id in the old
        /// XML, and the third part must start with P or p. The year and CRC checks of
        /// isValidSerialElement3Boxes are not run.
        /// </summary>
        public bool CouldBePastSerialNumber(string Id, string SerialNumberString, string OldStdbIdXml)
        {
            bool result = false;

            if (string.IsNullOrEmpty(SerialNumberString) || !(SerialNumberString.Contains(':')))
            {
                return result;
            }
            string[] Elements = SerialNumberString.Split(':');

            if ((Elements.Count() != 3)
                || (Elements[0].Length != 4) || (Elements[1].Length != 7) || (Elements[2].Length != 4))
            {
                return result;
            }
            string GroupNumberStr = getAttributeValueOfSelectedId(Id, OldStdbIdXml, "GroupNo");
            result = (GroupNumberStr == Elements[0]) ? true : false;

            if (result && (Elements[2].ToUpper()[0] != 'P'))
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Returns null unless every step passes; otherwise it returns the first candidate id whose
        /// 4:7:4 check accepts PassedSerialNumber.
        /// </summary>
        public string GetPassedReleaseId(string InsertedMediaId, string SerialNumber, string PassedSerialNumber, string OldStdbIdXml)
        {
            string result = null;

            bool isCorrectFormat = (!string.IsNullOrEmpty(SerialNumber) && !string.IsNullOrEmpty(PassedSerialNumber));
            if (!isCorrectFormat)
            {
                return result;
            }

            string[] ElementsOfInput = SerialNumber.Split(':');
            string[] ElementsOfPassedInput = PassedSerialNumber.Split(':');

            isCorrectFormat = ((ElementsOfInput.Count() == 3) && (ElementsOfInput[0].Length == 4) && (ElementsOfInput[1].Length == 7) && (ElementsOfInput[2].Length == 4))
                && ((ElementsOfPassedInput.Count() == 3) && (ElementsOfPassedInput[0].Length == 4) && (ElementsOfPassedInput[1].Length == 7) && (ElementsOfPassedInput[2].Length == 4));
            if (isCorrectFormat)
            {
                // The newer serial must fully validate against the inserted media id before the
                // older one is examined.
                isCorrectFormat = isValidSerialElement3Boxes(InsertedMediaId, OldStdbIdXml, SerialNumber);
            }
            if (isCorrectFormat)
            {
                // The group must be the same, and the middle parts must agree from their third
                // character on; for example 0512345 and 9812345 share 12345, so only the two year
                // digits may differ.
                isCorrectFormat = ((ElementsOfInput[0] == ElementsOfPassedInput[0]) && (ElementsOfInput[1].EndsWith(ElementsOfPassedInput[1].Substring(2))));
            }

            if (isCorrectFormat)
            {
                try
                {
                    string DistributedYearDigits = ElementsOfInput[1].Substring(0, 2);
                    string ClaimYearDigits = ElementsOfPassedInput[1].Substring(0, 2);
                    int iyear = int.Parse(DistributedYearDigits);
                    // Two-digit years 96 to 99 count as 1900s and the rest as 2000s, so 98 gives
                    // 1998 and 05 gives 2005; a newer serial from 05 paired with an older one from
                    // 98 passes.
                    int DistributedYear = (iyear >= 96) ? iyear + 1900 : iyear + 2000;
                    iyear = int.Parse(ClaimYearDigits);
                    int ClaimYear = (iyear >= 96) ? iyear + 1900 : iyear + 2000;
                    isCorrectFormat = (DistributedYear > ClaimYear) ? true : false;
                }
                catch (FormatException)
                {
                    // The older serial's middle part has not been checked for digits yet, so
                    // int.Parse may throw on it; that case counts as a mismatch instead of
                    // escaping.
                    isCorrectFormat = false;
                }
            }

            List<string> CandidateIds = new List<string>();
            if (isCorrectFormat)
            {
                string GroupNo = getAttributeValueOfSelectedId(InsertedMediaId, OldStdbIdXml, "GroupNo");
                string GroupId = getAttributeValueOfSelectedId(InsertedMediaId, OldStdbIdXml, "GroupId");
                string Year = ElementsOfPassedInput[1].Substring(0, 2);
                // Candidates share the inserted media's GroupNo and GroupId and have a Nendo equal
                // to the older serial's two year digits.
                CandidateIds = getCandidatePassedReleaseId(GroupNo, GroupId, Year, OldStdbIdXml);
            }
            if (isCorrectFormat)
            {
                // Candidates are tried in XML document order, and the first that accepts the older
                // serial is returned.
                foreach (string item in CandidateIds)
                {
                    if (isValidSerialElement3Boxes(item, OldStdbIdXml, PassedSerialNumber))
                    {
                        result = item;
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Linear search with ordinal string equality; a null Id matches only a null entry.
        /// </summary>
        private bool isIdExistsInIdArray(string Id, ReadOnlyCollection<string> Ids)
        {
            bool result = false;

            foreach (var item in Ids)
            {
                if (item == Id)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Same search over a caller-supplied list; a null list throws when enumerated.
        /// </summary>
        private bool isIdExistsInIdArray(string Id, List<string> Ids)
        {
            bool result = false;

            foreach (var item in Ids)
            {
                if (item == Id)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Both forms must be all decimal digits: type 2 needs 5 characters starting with 6, and
        /// type 3 needs 6 characters whose first two digits fit the id's lists in
        /// is90sSerialString. Any other type gives false.
        /// </summary>
        private bool isValidSerialElement1Box(string SelectedId, string SerialNumberString, int SerialNumberType)
        {
            bool result = false;
            if (string.IsNullOrEmpty(SelectedId) || !isDecimalDigitString(SerialNumberString))
            {
                return result;
            }
            switch (SerialNumberType)
            {
                case 2:
                    result = ((5 == SerialNumberString.Length) && ('6' == SerialNumberString[0])) ? true : false;
                    break;
                case 3:
                    result = ((6 == SerialNumberString.Length) && is90sSerialString(SelectedId, SerialNumberString)) ? true : false;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Accepts only a 4:7:4 form of letters and digits whose group and year fit the package's
        /// attributes in the old XML; a third part starting with C passes at once, and one starting
        /// with P must also pass the CRC check.
        /// </summary>
        private bool isValidSerialElement3Boxes(string SelectedId, string OldStdbIdXml, string SerialNumberString)
        {
            bool result = false;
            string attributeStr = "";

            string[] SerialNumberElementStrs = SerialNumberString.Split(':');
            if ((3 != SerialNumberElementStrs.Length)
                || (4 != SerialNumberElementStrs[0].Length)
                || (7 != SerialNumberElementStrs[1].Length)
                || (4 != SerialNumberElementStrs[2].Length))
            {
                return result;
            }

            for (int index = 0; index < SerialNumberElementStrs.Length; index++)
            {
                if (!(isDecimalDigitOrLetterString(SerialNumberElementStrs[index])))
                {
                    return result;
                }
            }

            // IDs in the fixed pairs of CanConvertIdBetweenDorlaniaAndPriberen may carry their
            // partner's group number.
            if (getAttributeValueOfSelectedId(SelectedId, OldStdbIdXml, "GroupNo") != SerialNumberElementStrs[0])
            {
                string convertedId = "";
                if (!(CanConvertIdBetweenDorlaniaAndPriberen(SelectedId, out convertedId))
                    || (SerialNumberElementStrs[0] != getAttributeValueOfSelectedId(convertedId, OldStdbIdXml, "GroupNo")))
                {
                    return result;
                }
            }

            // Requires SelectedId to be in the XML with a Nendo of two or more characters, since
            // its first two characters are indexed directly.
            attributeStr = getAttributeValueOfSelectedId(SelectedId, OldStdbIdXml, "Nendo");
            if (isIdExistsInIdArray(SelectedId, SerialNumberNendoMinus1Id))
            {
                // For the minus-one ids, the serial's second digit plus one must equal Nendo's
                // second character, compared as char codes, so Nendo 05 accepts a middle part
                // starting 04. Id 167 also needs 2 as the third character.
                if ((attributeStr[0] != SerialNumberElementStrs[1][0])
                    || (attributeStr[1] != SerialNumberElementStrs[1][1] + 1))
                {
                    return result;
                }
                else if ((SelectedId == "167") && (SerialNumberElementStrs[1][2] != '2'))
                {
                    return result;
                }
            }
            else
            {
                // All other ids need the first two characters of Nendo and of the middle part to
                // be equal.
                if ((attributeStr[0] != SerialNumberElementStrs[1][0])
                    || (attributeStr[1] != SerialNumberElementStrs[1][1]))
                {
                    return result;
                }
            }

            // The middle part must be all digits; the third part's case matters, since only
            // uppercase C and P are accepted.
            if (!(isDecimalDigitString(SerialNumberElementStrs[1])))
            {
                return result;
            }
            if (SerialNumberElementStrs[2][0] == 'C')
            {
                result = true;
            }
            else if (SerialNumberElementStrs[2][0] == 'P')
            {
                result = isValidSerialOfHeadCharP(SerialNumberElementStrs);
            }
            return result;
        }//End of isValidSerialElement3Boxes
        /// <summary>
        /// Looks up Id on either side of five fixed pairs and returns its partner, so 128 gives 201
        /// and 201 gives 128; for any other id the result is false and convertedId is empty.
        /// </summary>
        private bool CanConvertIdBetweenDorlaniaAndPriberen(string Id, out string convertedId)
        {
            bool result = false;
            convertedId = "";
            string[] convertIds = new string[] { "128:201", "129:202", "130:203", "131:204", "132:205" };
            string[] CurrentIds = null;

            foreach (string item in convertIds)
            {
                CurrentIds = item.Split(':');
                if (CurrentIds[0] == Id)
                {
                    convertedId = CurrentIds[1];
                    result = true;
                    break;
                }
                else if (CurrentIds[1] == Id)
                {
                    convertedId = CurrentIds[0];
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Reads every package element to the end of the document, so if several share the Id the
        /// last one's attribute wins. The result is empty when no element matches, and null when
        /// the matching element lacks the attribute.
        /// </summary>
        private string getAttributeValueOfSelectedId(string SelectedId, string XmlPath, string StrAttribute)
        {
            string result = "";
            if (string.IsNullOrEmpty(StrAttribute))
            {
                return result;
            }
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            using (XmlReader reader = XmlReader.Create(XmlPath, settings))
            {
                while (reader.Read())
                {
                    // MoveToContent skips non-content nodes, and only elements named package that
                    // have at least one attribute are examined.
                    if ((reader.MoveToContent() == XmlNodeType.Element) && (reader.HasAttributes) && ("package" == reader.LocalName))
                    {
                        string StrId = reader.GetAttribute("Id");
                        if (StrId == SelectedId)
                        {
                            result = reader.GetAttribute(StrAttribute);
                        }
                    }
                }
                reader.Close();
            }
            return result;
        }
        /// <summary>
        /// Splits on ':' and requires three parts with a 4-character first part. That part's first
        /// two characters must equal the package's GroupNo and the next two its Nendo in the
        /// current-install XML, compared exactly. The parts then go to the check-character test.
        /// </summary>
        private bool isValidSerialElementNeoType(string SelectedId, string NowInstallPackageXml, string SerialNumberString)
        {
            bool result = false;

            if ((null == SelectedId) || (null == NowInstallPackageXml) || (null == SerialNumberString))
            {
                return result;
            }

            string[] SerialParts;
            NeoSerialNumber NeoSerialNumberClass;
            string Group;
            string Nendo;
            // 利用可能なライセンスかのチェック
            SerialParts = SerialNumberString.Split(':');
            NeoSerialNumberClass = new NeoSerialNumber();
            if ((SerialParts.Length != 3) || (SerialParts[0].Length != NeoSerialNumberClass.EachCharNumbersExceptCheckDigit[0]))
            {
                return result;
            }
            Group = SerialParts[0].Substring(0, 2);
            Nendo = SerialParts[0].Substring(2, 2);
            if ((getAttributeValueOfSelectedId(SelectedId, NowInstallPackageXml, "GroupNo") == Group)
                && (getAttributeValueOfSelectedId(SelectedId, NowInstallPackageXml, "Nendo") == Nendo))
            {
                result = NeoSerialNumberClass.IsInputSerialNumberValid(SerialParts);
            }
            return result;
        }
        /// <summary>
        /// Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9; null or empty gives
        /// false.
        /// </summary>
        private bool isDecimalDigitString(string digitStr)
        {
            bool result = false;
            if (!(string.IsNullOrEmpty(digitStr)))
            {
                result = true;
                foreach (var item in digitStr)
                {
                    if (!(Char.IsDigit(item)))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Non-empty, with every character a Unicode letter or digit.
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
        }
        /// <summary>
        /// The first digit is fixed by which of SixFiguresPackage97Id, 98Id or 99Id holds the id
        /// (7, 8 or 9), and the second by the subject list (1, 2, 3 or 7); id 302 therefore needs a
        /// serial starting 82. The second stage runs only if the first passed.
        /// </summary>
        private bool is90sSerialString(string SelectedId, string SerialNumberString)
        {
            bool result = false;
            if (string.IsNullOrEmpty(SelectedId) || string.IsNullOrEmpty(SerialNumberString) || SerialNumberString.Length != 6)
            {
                return result;
            }
            if (isIdExistsInIdArray(SelectedId, SixFiguresPackage97Id))
            {
                result = ('7' == SerialNumberString[0]) ? true : false;
            }
            else if (isIdExistsInIdArray(SelectedId, SixFiguresPackage98Id))
            {
                result = ('8' == SerialNumberString[0]) ? true : false;
            }
            else if (isIdExistsInIdArray(SelectedId, SixFiguresPackage99Id))
            {
                result = ('9' == SerialNumberString[0]) ? true : false;
            }

            if (result)
            {
                if (isIdExistsInIdArray(SelectedId, SixFiguresPackageMathId))
                {
                    result = ('1' == SerialNumberString[1]) ? true : false;
                }
                else if (isIdExistsInIdArray(SelectedId, SixFiguresPackagePhysId))
                {
                    result = ('2' == SerialNumberString[1]) ? true : false;
                }
                else if (isIdExistsInIdArray(SelectedId, SixFiguresPackageChemId))
                {
                    result = ('3' == SerialNumberString[1]) ? true : false;
                }
                else if (isIdExistsInIdArray(SelectedId, SixFiguresPackageJuniorMathId))
                {
                    result = ('7' == SerialNumberString[1]) ? true : false;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
        /// <summary>
        /// Runs a reflected CRC-16 with start value 0xFFFF, polynomial 0xA001 and no final XOR over
        /// the character codes of the group part and middle part, 11 characters in all.
        /// </summary>
        private bool isValidSerialOfHeadCharP(string[] Strs)
        {
            bool result = false;

            if ((Strs.Length != 3) || (Strs[0].Length != 4) || (Strs[1].Length != 7) || (Strs[2].Length != 4))
            {
                return result;
            }
            /* CRC計算 */
            string Group = Strs[0];
            string SerialCode = Strs[1];
            string C2Code = Strs[2];
            int Crc = 0xFFFF;
            string IdSerial = Group + SerialCode;

            for (int i = 0; i < IdSerial.Length; i++)
            {
                Crc ^= IdSerial[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((Crc & 0x0001) != 0)
                    {
                        Crc = (Crc >> 1) ^ 0xA001;
                    }
                    else
                    {
                        Crc = Crc >> 1;
                    }
                }

            }
            // The low byte is checked against character 2 of the third part and the high byte
            // against character 1; character 0 is the P the caller already checked, and character
            // 3 must differ from both checked characters.
            char byte1Char = (char)(Crc & 0x00FF);
            Crc = Crc >> 8;
            char byte0Char = (char)(Crc & 0x00FF);

            if ((false == isSerialCharValid(C2Code[1], byte0Char))
                || (false == isSerialCharValid(C2Code[2], byte1Char))
                || (C2Code[3] == C2Code[1])
                || (C2Code[3] == C2Code[2]))
            {
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }//End of isValidSerialOfHeadCharP
        /// <summary>
        /// A character matches a byte when their low four bits agree, so byte 0x27 accepts 7 or G;
        /// when the byte's low nibble is 10 to 15, the digit formed from its low three bits also
        /// matches, so 0x3C accepts 4 as well as L.
        /// </summary>
        private bool isSerialCharValid(char c1st, char c2nd)
        {
            return (((c1st & 15) == (c2nd & 15)) || ((((c2nd & 15) > 9)) && ((c2nd & 7) + 48 == c1st)));
        }
        /// <summary>
        /// Returns an empty list when any filter is empty; otherwise it returns the Id of each
        /// package whose GroupNo, GroupId and Nendo all match, in document order, skipping empty
        /// Ids.
        /// </summary>
        private List<string> getCandidatePassedReleaseId(string GroupNo, string GroupId, string Year, string XmlPath)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(GroupNo) || string.IsNullOrEmpty(GroupId) || string.IsNullOrEmpty(Year))
            {
                return result;
            }
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            using (XmlReader reader = XmlReader.Create(XmlPath, settings))
            {
                while (reader.Read())
                {
                    if ((reader.MoveToContent() == XmlNodeType.Element) && (reader.HasAttributes) && ("package" == reader.LocalName)
                         && (GroupNo == reader.GetAttribute("GroupNo"))
                         && (GroupId == reader.GetAttribute("GroupId"))
                         && (Year == reader.GetAttribute("Nendo")))
                    {
                        string currentId = reader.GetAttribute("Id");
                        if (!string.IsNullOrEmpty(currentId))
                        {
                            result.Add(currentId);
                        }
                    }
                }
                reader.Close();
            }

            return result;
        }
    }
}
