/*
 * Generic result wrapper returned by the business calls here, carrying an error message, a typed
 * payload, or both, plus an integer system state; callers treat a non-empty ErrorMessage as
 * failure.
 */
namespace Business
{
    public class BizResult<T>
    {
        /// <summary>
        /// 业务错误信息
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// 返回的业务数据结果
        /// </summary>
        public T Result_Data { get; set; }

        /// <summary>
        /// 系统状态信息（是否可以连接服务器端口）
        /// </summary>
        private int _systemState;
        public int SystemState { get { return _systemState; } set { _systemState = value; } }


        public BizResult()
        {
        }
        /// <summary>
        /// Error-only form: Result_Data stays default(T), for example false for bool or 0 for int.
        /// </summary>
        public BizResult(string ErrorMessage)
        {
            this.ErrorMessage = ErrorMessage;
        }
        public BizResult(T t)
        {
            this.Result_Data = t;
        }
        public BizResult(string ErrorMessage, T t)
        {
            this.ErrorMessage = ErrorMessage;
            this.Result_Data = t;
        }
    }
}
