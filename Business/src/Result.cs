namespace Business
{
    /// <summary>
    /// Pairs a payload with an error text; an empty error means success.
    /// </summary>
    public class Result
    {
        public object data;
        public string error = "";

        public Result(object Data)
        {
            data = Data;
            error = "";
        }
        public Result(string Error)//出错了
        {
            error = Error;
        }
    }
}
