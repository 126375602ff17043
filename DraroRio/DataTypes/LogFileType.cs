/*
 * Names the file formats a log file can take.
 */
namespace DraroRio.DataTypes
{
    public enum LogFileType
    {
        /// <summary>
        /// Members number from zero in order, so CSV is 0.
        /// </summary>
        CSV,
        Excel,
        XML,
        Text,
        PDF,
        Excel_97_03,
        Word_97_03
    }
}
