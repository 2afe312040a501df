/*
 * Base reply type with a Success flag and a Message string, inherited by several result classes.
 */
namespace Velsavo.NewAndroidApp
{
    public class GeneralResponseResult
    {
        public bool Success;
        public string Message;
    }
}
