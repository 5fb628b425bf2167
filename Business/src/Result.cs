/*
 * Untyped result holding a data object or an error string; error starts empty.
 */
namespace Business
{
    public class Result
    {
        public object data;
        public string error = "";

        public Result(object Data)
        {
            data = Data;
            error = "";
        }
        public Result(string Error)
        {
            error = Error;
        }
    }
}
