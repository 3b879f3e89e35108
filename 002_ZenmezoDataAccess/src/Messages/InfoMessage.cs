/*
 * Holds a message text and its InfoMessageType as plain data. The parameterless constructor leaves
 * the text null and the type at the enum's zero value.
 */
using System;
using Zenmezo.DataAccess.Components;

namespace Zenmezo.DataAccess.Messages
{
    public class InfoMessage
    {
        private String message;
        private InfoMessageType infoMessageType;

        /// <summary>
        /// When no type is passed it is InfoMessageType.Info, unlike with the parameterless
        /// constructor.
        /// </summary>
        public InfoMessage(string message, InfoMessageType infoMessageType = InfoMessageType.Info)
        {
            Message = message;
            InfoMessageType = infoMessageType;
        }

        public InfoMessage()
        {
            
        }

        public String Message
        {
            get { return message; }
            set { message = value; }
        }

        public InfoMessageType InfoMessageType
        {
            get { return infoMessageType; }
            set { infoMessageType = value; }
        }
    }
}
