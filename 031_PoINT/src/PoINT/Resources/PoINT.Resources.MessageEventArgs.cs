/*
 * Carries event data made of a message type and an array of message strings; both are plain
 * settable properties with no checks, so Messages stays null until set.
 */
namespace PoINT.Resources {
    public class MessageEventArgs : System.EventArgs {
        private MessageType _messageType;
        private string[] _messageList;
        public MessageType Type {
            get {
                return _messageType;
            }
            set {
                _messageType = value;
            }
        }
        public string[] Messages {
            get {
                return _messageList;
            }
            set {
                _messageList = value;
            }
        }
        public MessageEventArgs() {
        }
    }
}
