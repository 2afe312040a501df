/*
 * Holds the reply to an account info edit: a status object and a form code, beside the inherited
 * Success and Message.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class AccountInfoEditResult : GeneralResponseResult
    {
        public StatusHandlerResult status;
        public string formCode;
    }
}
