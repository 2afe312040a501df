/*
 * Declares lowercase success and errorText beside the inherited Success and Message, so the reply
 * carries two separate flag-and-text pairs.
 */
namespace Velsavo.NewAndroidApp
{
    public class UpdateCategoryListHandlerResult : GeneralResponseResult
    {
        public bool success;
        public string errorText;
    }
}
