// Replacement for the POSLink library's transaction result, with the members the program uses.
namespace POSLink
{
    public enum ProcessTransResultCode
    {
        OK,
        TimeOut,
        ERROR
    }

    public class ProcessTransResult
    {
        public ProcessTransResultCode Code;
        public string Msg;

        public ProcessTransResult(ProcessTransResultCode code, string msg)
        {
            Code = code;
            Msg = msg;
        }
    }
}
