/*
 * Parses a file path whose base name has five underscore-separated fields into a file type, a unit
 * name and day, month and year integers. The constructor stores the path, runs the parse, and on
 * failure resets the fields to empty strings and day 1, month 1, year 1901. Valid reports which
 * case applied.
 */
using System;
using System.IO;

namespace DraroRio.Logging
{
    public class CommsFileClass
    {
        public string FileType;
        public string UnitName;
        public int    Day;
        public int    Month;
        public int    Year;        

        public string FullPath{ get; private set; }
        public string Filename{ get; private set; }
        public bool   Valid{ get; private set; }

        public CommsFileClass(string fullpath)
        {
            Valid = false;

            FullPath = fullpath;

            ExtractFeilds();

            if (!Valid)
            {
                ReturnDefault();
            }  
        }

        private void ExtractFeilds()
        {
            Filename = Path.GetFileNameWithoutExtension(FullPath);
            string[] fields = Filename.Split('_');

            // Exactly five fields are required, so "LOG_U1_5_6_7" gives Day 5, Month 6, Year 7,
            // while a sixth part leaves Valid false.
            if (fields.Length == 5)
            {
                FileType = fields[0];
                UnitName = fields[1];

                // The numbers are not range-checked, so a day of 40 still counts as valid.
                if (int.TryParse(fields[2], out Day)   &&
                    int.TryParse(fields[3], out Month) &&
                    int.TryParse(fields[4], out Year))
                {
                    Valid = true;
                }
            }             
        }

        private void ReturnDefault()
        {
            FileType = string.Empty;
            UnitName = string.Empty;
            Day    = 1;
            Month  = 1;
            Year   = 1901;            
        }
    }
}
