/*
 * Reads the package Ids from two XML files and asks SerialNumber for the serial type of the given
 * Id. It then asks whether the serial is valid and prints both answers. Only a valid type-5 serial
 * is split on ':' and handed to NeoSerialNumber, which reports its expiry and seat count. A fifth
 * argument adds a past-serial check and a lookup of the earlier release Id. The exit code is 1
 * when arguments are missing and 0 otherwise, whatever the serial's validity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JudgeInfoLib;

namespace SerialCheck
{
    /// <summary>
    /// Checks a serial for a package Id against the current and the old package list, and prints
    /// what the library answers.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: SerialCheck NOW.xml OLD.xml ID SERIAL [PASTSERIAL]");
                return 1;
            }
            string NowInstallPackageXml = args[0];
            string OldStdbIdXml = args[1];
            string Id = args[2];
            string SerialNumberString = args[3];
            SerialNumber Serial_Number = new SerialNumber();

            // GetSerialType takes the old Id list before the current one, while
            // IsValidSerialNumber on the next line takes the current path before the old one, so
            // keep both orders when changing either call.
            int SerialNumberType = SerialNumber.GetSerialType(Id, ReadIds(OldStdbIdXml), ReadIds(NowInstallPackageXml));
            bool isValid = Serial_Number.IsValidSerialNumber(Id, NowInstallPackageXml, OldStdbIdXml, SerialNumberString, SerialNumberType);
            Console.WriteLine("serial type: " + SerialNumberType);
            Console.WriteLine("valid: " + isValid);

            if (isValid && (SerialNumberType == 5))
            {
                NeoSerialNumber NeoSerialNumberClass = new NeoSerialNumber();
                // Type-5 serials separate their parts with ':' rather than the '-' that
                // NeoSerialNumber builds with, so this split yields the parts array its getters
                // take.
                string[] SerialParts = SerialNumberString.Split(':');
                Console.WriteLine("expires: {0}/{1}", NeoSerialNumberClass.GetExpiringYear(SerialParts), NeoSerialNumberClass.GetExpiringMonth(SerialParts));
                Console.WriteLine("seats: " + NeoSerialNumberClass.GetLicenseCount(SerialParts));
            }
            if (args.Length > 4)
            {
                string PassedSerialNumber = args[4];
                Console.WriteLine("could be past serial: " + Serial_Number.CouldBePastSerialNumber(Id, PassedSerialNumber, OldStdbIdXml));
                string PassedReleaseId = Serial_Number.GetPassedReleaseId(Id, SerialNumberString, PassedSerialNumber, OldStdbIdXml);
                // A null result is printed as text instead of an empty value.
                Console.WriteLine("passed release id: " + (PassedReleaseId ?? "none found"));
            }
            return 0;
        }

        private static List<string> ReadIds(string XmlPath)
        {
            // Every <package> element at any depth contributes its Id attribute; an element
            // without one adds null to the list.
            return XDocument.Load(XmlPath).Descendants("package").Select(item => (string)item.Attribute("Id")).ToList();
        }
    }
}
