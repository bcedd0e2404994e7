/*
 * Holds the shared literal values of the installer information code. These cover section and key
 * names for definition files, tag and attribute names for the package, license and font XML
 * documents, file extensions, exit codes, and package, group and serial-type identifiers. Every
 * member is a compile-time const, so its value is fixed when the code that uses it is built.
 * Identifiers are kept as strings, and many hold several IDs joined by colons, so callers split or
 * match them as text. No member holds state or depends on the order of calls.
 */
namespace STDBInstallInfo
{
    /// <summary>
    /// A static class cannot be instantiated, so members are read as Constants.Name.
    /// </summary>
    static class Constants
    {
        #region 定義ファイル関連の定数
        /// <summary>
        /// Lowercase text forms of Boolean values, for values read or written as text rather than
        /// as bool.
        /// </summary>
        public const string StrTrue = "true";
        public const string StrFalse = "false";

        /// <summary>
        /// Section names, followed by key names, used when reading the definition files.
        /// </summary>
        public const string StrSectionCdRomDef = "CDROMDEF";
        public const string StrSectionDbDef = "DBDEF";
        public const string StrKeyGroup = "Group";
        public const string StrKeyGroupSyn = "GroupSyn";
        #endregion

        #region XMLファイル関連の定数
        /// <summary>
        /// Tag and attribute names for the package XML; the literal values, not the constant names,
        /// must match the files, e.g. StrXmlAttrYear is written as Nendo.
        /// </summary>
        public const string StrXmlRootPackages = "packages";
        public const string StrXmlElemPackage = "package";
        public const string StrXmlAttrId = "Id";
        public const string StrXmlAttrPrint = "print";
        public const string StrXmlAttrPresen = "presen";
        public const string StrXmlAttrPresenData = "presendata";
        public const string StrXmlAttrGroupId = "GroupId";
        public const string StrXmlAttrMasterName = "MasterName";
        public const string StrXmlAttrYear = "Nendo";
        public const string StrXmlAttrCdRomId = "CdRomId";
        public const string StrXmlAttrCdRomVer = "CdRomVer";
        public const string StrXmlAttrGroupNo = "GroupNo";
        public const string StrXmlAttrDbDir = "DbDir";
        public const string StrXmlAttrCdRomName = "CdRomName";
        public const string StrXmlAttrCdRomDefPath = "CdRomDefPath";
        public const string StrXmlAttrItemNo = "ItemNo";
        public const string StrXmlAttrAsOldPrint = "asoldprint";

        /// <summary>
        /// StrXmlAttrIdLower holds the same text "Id" as StrXmlAttrId, and StrXmlElemPackages the
        /// same text as StrXmlRootPackages, so either constant of a pair matches the same name.
        /// </summary>
        public const string StrXmlRootLicense = "license";
        public const string StrXmlAttrVersion = "version";
        public const string StrXmlAttrIdLower = "Id";
        public const string StrXmlElemPackages = "packages";
        public const string StrXmlElemSerialNumbers = "serial_numbers";
        public const string StrXmlElemSerial = "serial_number";
        public const string StrXmlAttrSerial = "serial";
        public const string StrXmlAttrNumber = "number";
        public const string StrXmlAttrCount = "count";
        public const string StrXmlElemComputers = "computers";

        public const string StrXmlRootFonts = "fonts";
        public const string StrXmlElemFont = "font";
        public const string StrXmlAttrTitle = "title";
        public const string StrXmlAttrFile = "file";
        #endregion

        #region ファイルの拡張子の定数
        /// <summary>
        /// Each extension includes its leading dot, so it can be appended directly to a base name
        /// or compared with an extension that keeps its dot.
        /// </summary>
        public const string StrExtIni = ".ini";
        public const string StrExtXml = ".xml";
        public const string StrExtDef = ".def";
        #endregion

        #region インデックスやIDの定数
        /// <summary>
        /// Three distinct values, 1 to 3, with none equal to 0.
        /// </summary>
        public const int InstallingPrint = 1;
        public const int InstallingPresen = 2;
        public const int InstallingPresenData = 3;
        #endregion

        #region 処理結果の終了コードの定数
        /// <summary>
        /// Success is 0, and failures use two distinct negative values, so a caller can tell a
        /// missing file (-10) from any other failure (-1).
        /// </summary>
        public const int RetNotFoundFile = -10;
        public const int RetSuccess = 0;
        public const int RetError = -1;
        #endregion

        #region パッケージID関連の定数
        /// <summary>
        /// Single package IDs held as text. "301" to "303" and "401" to "403" also open the
        /// entrance-exam ranges below, and "341:342" and "441:442" later pair the test 1B IDs with
        /// their Rev IDs.
        /// </summary>
        public const string StrJ96MathId = "113";
        public const string StrJ97MathId = "114";
        public const string StrJ98MathId = "115";
        public const string StrJ99MathId = "116";
        public const string StrH99MathId = "101";
        public const string StrMath1A97Id = "134";
        public const string StrMath1A98Id = "135";
        public const string StrMath2B98Id = "136";
        public const string StrMath3C98Id = "137";
        public const string StrPhys97Id = "301";
        public const string StrPhys98Id = "302";
        public const string StrPhys99Id = "303";
        public const string StrPhysTest1BId = "341";
        public const string StrPhysTest1BRevId = "342";
        public const string StrPhysTest2Id = "351";
        public const string StrChem97Id = "401";
        public const string StrChem98Id = "402";
        public const string StrChem99Id = "403";
        public const string StrChemTest1BId = "441";
        public const string StrChemTest1BRevId = "442";
        public const string StrChemTest2Id = "451";
        public const string StrH10MathId = "112";
        public const string StrMathExam2012 = "167";  // 新課程解法
        public const string StrMathM3TaikeiId = "165"; // 体系的数学 数学3
        public const string StrMathMClearTheme = "157"; // 青チャート テーマ別

        // 統一版ライセンス
        public const string StrPhysUnifiedEditionStartId = "321";
        /// <summary>
        /// Each subject's unified range is given three ways: as start and last IDs, as a
        /// colon-joined list of IDs, and as one group ID (2500, 5500 or 7500).
        /// </summary>
        public const string StrPhysUnifiedEditionLastId = "329";
        public const string StrChemUnifiedEditionStartId = "421";
        public const string StrChemUnifiedEditionLastId = "429";
        public const string StrBiolUnifiedEditionStartId = "501";
        public const string StrBiolUnifiedEditionLastId = "508";
        public const string StrPhysUnifiedEditionAllIds = "321:322:323:324:325:326:327:328:329:330";
        public const string StrChemUnifiedEditionAllIds = "421:422:423:424:425:426:427:428:429:430";
        public const string StrBiolUnifiedEditionAllIds = "501:502:503:504:505:506:507:508:509";
        public const string StrPhysUnifiedEditionGroupId = "2500";
        public const string StrChemUnifiedEditionGroupId = "5500";
        public const string StrBiolUnifiedEditionGroupId = "7500";

        // 入試問題集ライセンス
        public const string StrPhysEntranceExamStartId = "301";
        /// <summary>
        /// Each AllIds string lists every ID from its start to its last inclusive, joined by
        /// colons, so 301 through 315 gives fifteen entries.
        /// </summary>
        public const string StrPhysEntranceExamLastId = "315";
        public const string StrChemEntranceExamStartId = "401";
        public const string StrChemEntranceExamLastId = "415";
        public const string StrPhysEntranceExamAllIds = "301:302:303:304:305:306:307:308:309:310:311:312:313:314:315";
        public const string StrChemEntranceExamAllIds = "401:402:403:404:405:406:407:408:409:410:411:412:413:414:415";
        public const string StrPhysEntranceExamGroupId = "1500";
        public const string StrChemEntranceExamGroupId = "4500";

        // 数A、数B、数C用と数学共通
        public const string StrDorlaniaPriberenMath1AIds = "128:201";
        /// <summary>
        /// Each value pairs two colon-joined IDs and has a counterpart, named the same without the
        /// Ids suffix, in the block below.
        /// </summary>
        public const string StrDorlaniaPriberenMath1ARevIds = "129:202";
        public const string StrDorlaniaPriberenMath2BIds = "130:203";
        public const string StrDorlaniaPriberenMath2BRevIds = "131:204";
        public const string StrDorlaniaPriberenMath3CIds = "132:205";
        // 数A、数B、数C用
        public const string StrDorlaniaPriberenMath1A = "54023:028";
        /// <summary>
        /// Parts such as "028" keep a leading zero that would be lost if the text were parsed as a
        /// number, so they must be compared as strings.
        /// </summary>
        public const string StrDorlaniaPriberenMath1ARev = "54151:029";
        public const string StrDorlaniaPriberenMath2B = "54062:067";
        public const string StrDorlaniaPriberenMath2BRev = "54063:068";
        public const string StrDorlaniaPriberenMath3C = "54098:103";

        // 別冊続編対象パッケージ
        public const string StrNonTogetherMath1A = "134:135";                     // 数学1A
        /// <summary>
        /// Each entry pairs two package IDs under one label, joined by a colon.
        /// </summary>
        public const string StrNonTogetherDrill1A = "142:143";                    // トレーニングドリル1A
        public const string StrNonTogetherChart1A = "145:146";                    // 青チャート1A
        public const string StrNonTogetherJrMath123 = "140:141";                  // 中学数学1～3年
        public const string StrNonTogetherTestPhys1B = "341:342";                 // 物理テスト1B
        public const string StrNonTogetherTestChem1B = "441:442";                 // 化学テスト1B

        // グループNoリスト
        public const string StrPriberenItemGroupNo = "CMBS";
        // 中学学校グループID
        public const string StrJuniorHighDigitalTextGroupId = "6000";
        /// <summary>
        /// Group IDs 6000, 7000 and 8000 differ from the unified and entrance-exam group IDs above.
        /// </summary>
        public const string StrJuniorHighSchoolGroupId = "7000";
        public const string StrJuniorHigh123GroupId = "8000";
        // 中学1～3年の単独ライセンス
        public const string StrOnlyFreeJH1GroupNo = "01";
        /// <summary>
        /// Two-digit group numbers "01" to "03", which keep their leading zero as text.
        /// </summary>
        public const string StrOnlyFreeJH2GroupNo = "02";
        public const string StrOnlyFreeJH3GroupNo = "03";
        #endregion

        #region シリアル番号入力タイプの定数
        /// <summary>
        /// Serial input types are numbered 1 to 5, with one value for each kind of input.
        /// </summary>
        public const int SerialNothing = 1;
        public const int Serial1Box5Figures = 2;
        public const int Serial1Box6Figures = 3;
        public const int Serial3Boxes = 4;
        public const int SerialNeoType = 5;

        /// <summary>
        /// This is a count of input boxes, not a serial type, and its value 3 equals
        /// Serial1Box6Figures, so it must not be compared with the type values above.
        /// </summary>
        public const int SerialInputBoxNumber = 3;
        #endregion

        #region メディアタイプの定数
        /// <summary>
        /// Two distinct media type codes, 1 and 2.
        /// </summary>
        public const int MediaTypeCdRom = 1;
        public const int MediaTypeDvdRom = 2;
        #endregion

        #region 科目種別定数
        /// <summary>
        /// The numeric subject codes below use negative values for the two not-matched cases and 1
        /// to 4 for actual subjects, so a test for greater than zero separates them.
        /// </summary>
        public const string StrSubjectMath = "math";
        public const string StrSubjectScience = "science";

        public const int SubjectNotUnifiedEdition = -2;
        public const int SubjectNotScience = -1;
        public const int SubjectPhysics    = 1;
        public const int SubjectChemical   = 2;
        public const int SubjectBiology    = 3;
        public const int SubjectGeoScience = 4;
        #endregion

        #region その他の定数
        /// <summary>
        /// A 100-character string made of ten runs of ten identical digits, 1 through 9 and then 0.
        /// </summary>
        public const string StrNameBrank = "1111111111222222222233333333334444444444555555555566666666667777777777888888888899999999990000000000";
        /// <summary>
        /// 実行ファイル(stdbinst.cs内のSTDB_CLSID)であることを検出する一意の文字
        /// </summary>
        public const string StdbClsid = "AAFF768E-781A-42FB-AB14-253CEAA4C451";
        #endregion
    }
}
