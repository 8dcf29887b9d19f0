/*
 * Marks a friend mail as read or deletes it, and keeps the mail body when the reply contains one.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class operateFriendMail : Protocol {
        /// <summary>
        /// Sent as integers: READ as 30 and DELETE as 20.
        /// </summary>
        public enum OPERATETYPE{
            //既読
            READ            = 30,
            //削除
            DELETE          = 20
        };

        public OPERATETYPE operateType;
        public long mailSeq;

        // レスポンス
        public string body;

        public operateFriendMail() : base("operateFriendMail") {
        }

        public override bool Create() {
            OPERATETYPE type = OPERATETYPE.READ;
            long mailSeq = 0;

            return Create(type, mailSeq);
        }

        public bool Create(OPERATETYPE operateType, long mailSeq) {
            base.Create();

            // The chosen type and seq are also kept on the instance, so they are still available
            // after the reply.
            this.operateType = operateType;
            this.mailSeq = mailSeq;

            this.joRequest.SetField("operateType", (int)operateType);
            this.joRequest.SetField("mailSeq", mailSeq);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            if (base.Parse(jsonobj)) {
                // body is optional; without it the previous value stays.
                if (jsonobj.HasField("body")) {
                    this.body = jsonobj.GetField("body").str;
                }
                return true;
            } else {
                return false;
            }           
        }
    }
}
