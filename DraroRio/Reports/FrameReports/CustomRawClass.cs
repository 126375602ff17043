using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Loads a one-shot custom report parameter file: a successful read deletes the file, and the
    /// parsed parameters stay in memory for later calls.
    /// </summary>
    public class CustomRawClass
    {
        public string ErrorMessage { get; private set; }

        private readonly object FileLock = new object();

        /// <summary>
        /// Static, so parameters and the enabled flag are shared by every instance; the lock is per
        /// instance, so two instances do not exclude each other.
        /// </summary>
        private static List<CustomParameterClass> _Parameters;
        public List<CustomParameterClass> Parameters { get { return _Parameters; } }
        private static bool _Enabled;
        public bool Enabled { get { return _Enabled; } }

        private bool _Opened;
        public bool Opened { get { return _Opened; } }

        private string ParameterPath;

        
        /// <summary>
        /// Class constructor.
        /// </summary>
        public CustomRawClass(string ParameterPath)
        {
            // Store the parameter file path.
            this.ParameterPath = ParameterPath;

            // Keep track off when we have opened.
            _Opened = false;
        }

        /// <summary>
        /// Open the parameter file.
        /// </summary>
        /// <returns>enFileResult enumerator.</returns>
        public enFileResult Open()
        {
            lock (FileLock)
            {
                // Flag that we HAVE attempted to open.
                _Opened = true;

                // Without a file this stays NOT_EXIST unless parameters from an earlier load are
                // already held, in which case they count as OK.
                enFileResult Result = enFileResult.NOT_EXIST;

                // If the file exists at all.
                if (File.Exists(ParameterPath))
                {
                    // Keep the current parameters in case the file cannot be read.
                    List<CustomParameterClass> Previous = (_Parameters == null ? null : new List<CustomParameterClass>(_Parameters));
                    bool PreviousEnabled = _Enabled;

                    // Clear the current parameters.
                    ClearParameters();

                    // Open the text file.
                    Result = OpenTextFile(ParameterPath);

                    if (Result == enFileResult.OK || Result == enFileResult.FILE_EMPTY)
                    {
                        // Remove the text file.
                        Remove();
                    }
                    else
                    {
                        // Put back the parameters that were in use.
                        _Parameters.Clear();
                        if (Previous != null)
                            _Parameters.AddRange(Previous);
                        _Enabled = PreviousEnabled;
                    }
                }
                else
                {
                    // If we don't have any parameters, then there is something WRONG
                    // with them... return an error so the override parameters that were
                    // in use are maintained.
                    if (!ParametersExist())
                    {
                        // We did not find the file and we also don't have any parameters!
                    }
                    else
                    {
                        // We have parameters, and we really don't need the file!
                        Result = enFileResult.OK;
                    }
                }

                return Result;
            }
        }

        /// <summary>
        /// Open the text file and attempt to parse it.
        /// </summary>
        /// <param name="strPath">String; Path of the parameters text file.</param>
        /// <returns>enFileResult enumerator.</returns>
        private enFileResult OpenTextFile(string strPath)
        {
            // The reader is disposed on every return path, including after an exception.
            using (StreamReader sr = new StreamReader(strPath))
            {
                try
                {
                    // Read the entire file into a new string.
                    List<string> Contents = new List<string>();

                    // Read all the lines in the file and them to a collection.
                    string Line;
                    while ((Line = sr.ReadLine()) != null)
                    {
                        // Trim any stray white space.
                        Contents.Add(Line.Trim());
                    }

                    // If we have one or more lines.
                    if (Contents.Count > 0)
                    {
                        // Return an enumerator representing overall file read status.
                        return ParseFileContents(ref Contents);
                    }
                    else
                    {
                        // A file with no lines is reported as empty, not as a format error.
                        return enFileResult.FILE_EMPTY;
                    }
                }
                catch (Exception e)
                {
                    ErrorMessage = e.Message;
                    return enFileResult.EXCEPTION;
                }
            }
        }

        /// <summary>
        /// Remove the settings .txt file if it exists.
        /// </summary>
        /// <returns>enFileResult enumerator.</returns>
        private enFileResult Remove()
        {
            try
            {
                // If the file exists on the file system.
                if (System.IO.File.Exists(ParameterPath))
                {
                    // Delete it.
                    System.IO.File.Delete(ParameterPath);

                    // Return the removed enumerator.
                    return enFileResult.OK;
                }
                else
                {
                    return enFileResult.NOT_EXIST;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                return enFileResult.EXCEPTION;
            }
        }

        /// <summary>
        /// Returns if the parameters in memory are valid to use.
        /// </summary>
        /// <returns>Bool indicating that the parameters collection contains items.</returns>
        private bool ParametersExist()
        {
            // A null list and an empty list both mean there is nothing usable.
            return (_Parameters == null ? false : _Parameters.Count > 0);
        }

        /// <summary>
        /// Clear the current parameters already in memory.
        /// </summary>
        private void ClearParameters()
        {
            // If we have not yet created the collection.
            if (_Parameters == null)
            {
                // The list is created lazily on the first load.
                _Parameters = new List<CustomParameterClass>();
            }
            else
            {
                // It is already created, so just clear current items.
                _Parameters.Clear();
            }

            // Clear the enabled flag.
            _Enabled = false;
        }

        /// <summary>
        /// Add a new parameter to the current parameter collection.
        /// </summary>
        /// <param name="pType">Parameter type.</param>
        /// <param name="pName">Parameter name.</param>
        /// <param name="pValue">Parameter value.</param>
        private void AddParameters(enParameterTypes pType, string pName, object pValue)
        {
            // Create the new collection if it does not exist.
            if (_Parameters == null)
            {
                _Parameters = new List<CustomParameterClass>();
            }

            // Add a new parameter.
            _Parameters.Add(new CustomParameterClass(pType, pName, pValue));
        }

        /// <summary>
        /// Parse the text lines.
        /// </summary>
        /// <param name="Contents">List of strings; Lines of text.</param>
        /// <returns>enumerator; FileResult enumerator indicating OK or NOT.</returns>
        private enFileResult ParseFileContents(ref List<string> Contents)
        {
            try
            {
                foreach (string theLine in Contents)
                {
                    // Lines were already trimmed when read; trimming again has no effect.
                    string trimmedLine = theLine.Trim();

                    // Split on semicolons on the line!
                    string[] StringParts = trimmedLine.Split(';');
                    // Every line needs at least three parts, e.g. "[cd];Name;Value"; a blank line
                    // or one with fewer parts fails the whole file, leaving the lines parsed
                    // before it in the list; Open then puts back the earlier parameters.
                    if (StringParts.Count() > 2)
                    {
                        // The tag is compared case-sensitively, and lines with unknown tags are
                        // skipped without error.
                        switch (StringParts[0])
                        {
                            case "[cd]":
                                AddParameters(enParameterTypes.ColumnData, StringParts[1], StringParts[2]);
                                break;

                            case "[fl]":
                                // The flag is inverted: "1" gives false and any other value,
                                // including "0", gives true.
                                bool Flag = (StringParts[2] == "1" ? false : true);

                                // We should check for a few flags...
                                if (StringParts[1].ToLower() == "leader")
                                    _Enabled = Flag;

                                // Add it ALSO so if the user adds a new column and they
                                // have some configuration flags in there.
                                AddParameters(enParameterTypes.Flag, StringParts[1], Flag);

                                break;
                        }
                    }
                    else
                    {
                        // The file contains an error.
                        return enFileResult.FILE_FORMAT_ERROR;
                    }
                }

                return enFileResult.OK;
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
                return enFileResult.EXCEPTION;
            }
        }
    }
}
