/*
 * Decides whether a user may view subscriber identity data, using a stored authorization record
 * and an in-memory list of users already authorized on this instance. IsCurrentUserAllowed takes
 * the logged-in user id from the authentication service and hands it to IsUserAllowed. A user not
 * on the list needs an enabled, unexpired record with usages left, and must type the record's
 * passcode if one is set. Passing adds them to the list. Each granted check raises the stored
 * usage count, and the user is dropped from the list once the allowance is used up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Security;
using RNOP.UIDS.CDMA.DAL.Security;
using RNOP.UIDS.CDMA.DAL.CDL;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.CDL
{    
    [ServiceImplementation(ResolveLifetime = Lifetime.Transient)]
    public class SubscriberIdProtection : ISubscriberIdProtection
    {
        /// <summary>
        /// User ids that passed the checks; while an id is listed, later calls skip the record and
        /// passcode checks.
        /// </summary>
        private List<string> _authzed = new List<string>();
        private bool IsAuthzedInSession(string userId) { return _authzed.Contains(userId); }
        private void SetAuthzed(string userId) {  if(!_authzed.Contains(userId)) _authzed.Add(userId); }
        private void SetUnauthzed(string userId) {  if(_authzed.Contains(userId)) _authzed.Remove(userId); }
        public bool IsCurrentUserAllowed() 
        {
            var authenticator = ServiceLocator.GetInstance<IAuthentication>();
            var curUserId = authenticator.CurrentAuthnedUser.Credentials.UserId;
            // A null or empty id is denied without looking up any record.
            if (string.IsNullOrEmpty(curUserId))
                return false;
            else
                return IsUserAllowed(curUserId);
        }

        public bool IsUserAllowed(string userId)
        {
            ViewSubscriberAuthzRecord record = ViewSubscriberAuthzRecord.GetByUserId(userId);
            if (record == null) return false;
            if (!IsAuthzedInSession(userId))
            {
                if (!record.Enabled) return false;
                // Compared with today's date, so a record stays valid through its ExpireDate day.
                if (record.ExpireDate.HasValue && record.ExpireDate < DateTime.Today) return false;
                // For example, AllowedUsages 5 with UsageCount 5 is denied.
                if (record.AllowedUsages.HasValue && record.UsageCount >= record.AllowedUsages.Value) return false;               

                if (!string.IsNullOrEmpty(record.Passcode))
                {
                    // Up to three tries: a wrong entry prompts again, and the second prompt
                    // reports two tries left. Empty or cancelled input stops prompting and leaves
                    // the user unlisted.
                    for (var i = 0; i < 3; i++)
                    {
                        string msg = null;
                        if (i > 0) msg = "输入错误, 您还可以重试" + (3 - i) + "次." + "\n";
                        msg += "涉及查看用户IMSI或手机号数据的功能, 请输入密码以认证权限:";
                        var text = PromptForText.Ask("授权", msg, true);
                        if (text == record.Passcode)
                        {
                            SetAuthzed(userId);      
                            break;
                        }
                        else if (string.IsNullOrEmpty(text))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    SetAuthzed(userId);                 
                }          
            }

            // Covers both the already-listed and just-authorized paths; a failed passcode falls
            // through to false.
            if (IsAuthzedInSession(userId))   
            {
                ViewSubscriberAuthzRecord.IncreaseUsage(userId);
                // Uses the count read before the increment: with UsageCount 4 and AllowedUsages 5
                // this gives 5, so the user is unlisted and the next call is denied by the usage
                // check.
                var usageCount = record.UsageCount + 1;                
                if (record.AllowedUsages.HasValue && usageCount >= record.AllowedUsages.Value)
                    SetUnauthzed(userId);
                return true;
            }
            else 
                return false;        
        }
    }
}
