/*
 * Gives parsed parameters a shared validity and error-code result. Subclasses choose the
 * parameterless constructor for a failed parse or the bool constructor for a parsed value.
 */
namespace weldaRix
{
	namespace Demo
	{
		public abstract class PsTemplate
		{
			public const string RESPONSE_INVALID_PARAM = "?2";
			public const string RESPONSE_OK = "0";
			private bool _Valid;
			private string _Error;
			public bool Valid { get { return _Valid; }}
			public string Error { get { return _Error; }}
			public PsTemplate()
			{
				_Valid = false;
				_Error = RESPONSE_INVALID_PARAM;
			}
			/// <summary>
			/// Error becomes "0" even when blValid is false.
			/// </summary>
			public PsTemplate(bool blValid)
			{
				_Valid = blValid;
				_Error = RESPONSE_OK;
			}
		}
		public class psHex : PsTemplate
		{
			public int intVal { get; private set; }
			/// <summary>
			/// Implicitly calls the base parameterless constructor, so this instance is invalid
			/// with error "?2".
			/// </summary>
			public psHex()
			{
				// Must specify all values in 'dummy' constructor
				intVal = 0;
			}
			public psHex(int intVal)
				: base(true)
			{
				this.intVal = intVal;
			}
		}
	}
}
