using System;

namespace Common
{
    /// <summary>
    /// What every business class shares: on an exception a method sets ErrorFlag and ErrorLog
    /// and answers string.Empty (false where it answers bool), which is what the services check.
    /// </summary>
    public abstract class BusinessBase
    {
        public bool ErrorFlag;
        public string ErrorLog;

        protected string Run(Func<string> work)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return string.Empty;
            }
        }

        protected bool Run(Func<bool> work)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                ErrorFlag = true;
                ErrorLog = ex.Message;
                return false;
            }
        }
    }
}
