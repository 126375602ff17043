/*
 * Maps a LogFileType to a format label and a file extension. The constructor fills both once, and
 * they are read through two properties that cannot be set from outside.
 */
using System;
using CustomIO;

namespace DraroRio.Reports.General
{
    public class SaveFormatNames
    {
        public SaveFormatNames(LogFileType SaveType)
        {
            GetFormatType(SaveType);
        }

        public string Type { get; private set; }

        public string Extension { get; private set; }

        private void GetFormatType(LogFileType SaveType)
        {
            switch (SaveType)
            {
                // Both Excel types share one label and .xls. HTML maps to an XML label and .xml,
                // and bitmap output maps to a WORD label and .doc.
                case LogFileType.BitmapFile:
                    Type = "WORD";
                    Extension = ".doc";
                    break;

                case LogFileType.ExcelCSV:
                case LogFileType.ExcelXML:
                    Type = "Excel";
                    Extension = ".xls";
                    break;

                case LogFileType.HTML:
                    Type = "XML";
                    Extension = ".xml";
                    break;

                case LogFileType.StandardCSV:
                    Type = "CSV";
                    Extension = ".csv";
                    break;

                case LogFileType.XLSX:
                    Type = "EXCELOPENXML";
                    Extension = ".xlsx";
                    break;

                case LogFileType.TxtReport:
                    Type = "Text";
                    Extension = ".txt";
                    break;

                default:
                    // Any value not listed above falls back to PDF.
                    Type = "PDF";
                    Extension = ".pdf";
                    break;
            }
        }
    }
}
