namespace FXC3.Entity.Uti
{
    /// <summary>Codes the message viewer compares with: a message's kind, and what the tracking-key
    /// control shows (Entity.Msg.TrackingType's values).</summary>
    public static class Constant
    {
        public enum TrackingType
        {
            Message = Msg.TrackingType.MESSAGE
        }

        public enum MessageType
        {
            /// <summary>An outbound message (xMsgTypeID 1).</summary>
            Delivery = 1
        }
    }
}
