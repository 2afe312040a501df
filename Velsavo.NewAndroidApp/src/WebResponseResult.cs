/*
 * Holds the success flag and message of a web response, typed by T. Only the success flag can be
 * read, through IsSuccess.
 */
namespace Velsavo.NewAndroidApp
{
    public class WebResponseResult<T>
    {
        private bool success;
        private string message;
        private T obj;

        public WebResponseResult(bool success, string message)
        {
            this.success = success;
            this.message = message;
        }

        public bool IsSuccess()
        {
            return success;
        }
    }
}
