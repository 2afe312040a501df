/*
 * Reply to adding a category: a success flag, the new group ID and error text.
 */
namespace Velsavo.NewAndroidApp
{
    public class AddNewCategoryHandlerResult
    {
        public bool success;
        public long groupID;
        public string errorText;
    }
}
