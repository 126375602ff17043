/*
 * Base for every parse result: it holds whether the parse succeeded and the matching response
 * code, both fixed at construction. The parameterless constructor marks failure.
 */
namespace jalsaVio
{
    public abstract class PsTemplate
    {
        private bool _Valid;
        private string _Error;

        public bool Valid
        {
            get { return _Valid; }
        }

        public string Error
        {
            get { return _Error; }
        }

        public PsTemplate()
        {
            _Valid = false;
            _Error = "?2";
        }

        public PsTemplate(bool blValid)
        {
            _Valid = blValid;
            _Error = "0";
        }
    }
}
