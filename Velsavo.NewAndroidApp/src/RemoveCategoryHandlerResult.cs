/*
 * Reply to removing a category: a success flag and error text.
 */
namespace Velsavo.NewAndroidApp
{
    public class RemoveCategoryHandlerResult
    {
        public bool success;
        public string errorText;
    }
}
