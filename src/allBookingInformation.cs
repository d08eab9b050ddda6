/*
 * Collects finished entry XML strings in a shared static list and assembles them into one
 * container document. totalOutput first reloads the connection parameters from a binary file next
 * to the assembly. It then writes the declaration and a single Task holding those parameters,
 * followed by every stored entry in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace AbacusSchnittstelle
{
    public static class allBookingInformation
    {
        /// <summary>
        /// Shared by all callers; totalOutput reads this list but never clears it, so calling
        /// totalOutput twice emits the same entries again.
        /// </summary>
        public static List<string> KompletteBuchungen = new List<string>();

        private static PropertiesForAbacus PropertiesClass;

        static string file = Path.Combine(K3Daten.streamHelper .AssemblyDirectory, @"abacus\abacus.pop");

        private static BinaryFormatter bformatter;

        /// <summary>
        /// Replaces PropertiesClass only when the file exists; otherwise the last loaded values
        /// remain. Before any successful load the field is null, so totalOutput then fails on its
        /// first parameter read.
        /// </summary>
        private static void loadProperties()
        {

            FileInfo fi = new FileInfo(@file);
            if (fi.Exists)
            {
                using (Stream stream = File.Open(@file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    bformatter = new BinaryFormatter();
                    PropertiesClass = (PropertiesForAbacus)bformatter.Deserialize(stream);
                    stream.Close();
                }
            }
        }

        public static string getFirstXMLLine()
        {
            string result = string.Empty;
            result += "<?xml version='1.0' encoding='UTF-8'?>";
            return result; 
        }

        /// <summary>
        /// The number of stored bookings; all of them are placed inside a single Task element.
        /// </summary>
        public static int count { get { return KompletteBuchungen.Count; } }


        public static string totalOutput()
        {
            loadProperties();
            string result = string.Empty;
            result += getFirstXMLLine() + Environment.NewLine;
            result += "<AbaConnectContainer>" + Environment.NewLine;
            // TaskCount counts the Task elements: one, which carries every booking.
            result += "<TaskCount>1</TaskCount>" + Environment.NewLine;
            result += "<Task>" + Environment.NewLine;
            result += "<Parameter>" + Environment.NewLine;
            result += "<Application>" + PropertiesClass.AbacusApplication + "</Application>" + Environment.NewLine;
            result += "<Id>" + PropertiesClass.AbacusId + "</Id>" + Environment.NewLine;
            result += "<MapId>" + PropertiesClass.AbacusMapID + "</MapId>" + Environment.NewLine;
            result += "<Version>" + PropertiesClass.AbacusVersion + "</Version>" + Environment.NewLine;
            result += "</Parameter>"+Environment.NewLine;
            // Entries are concatenated exactly as stored, each followed by a newline, with no
            // escaping or validation.
            foreach (string s in KompletteBuchungen)
            {
                result += s + Environment.NewLine;
            }
            result += "</Task>" + Environment.NewLine;
            result += "</AbaConnectContainer>";

            return result; 
        }
    }
}
