/*
 * Generic result wrapper that pairs an error message with a payload. Callers treat a null or empty
 * ErrorMessage as success, as Biz_库存_报损报溢 checks before it reads Result_Data.
 */
namespace Business
{
    public class BizResult<T>
    {
        /// <summary>
        /// 错误信息，为空或无此属性则成功
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 返回值
        /// </summary>
        public T Result_Data { get; set; }

        public BizResult()
        {

        }

        public BizResult(string ErrorMessage)
        {
            this.ErrorMessage = ErrorMessage;
        }

        public BizResult(T t)
        {
            this.Result_Data = t;
        }

        /// <summary>
        /// Sets both fields, so a failure can still carry data.
        /// </summary>
        public BizResult(string ErrorMessage, T t)
        {
            this.ErrorMessage = ErrorMessage;
            this.Result_Data = t;
        }
    }
}
