namespace PrideTro.Utils
{
    /// <summary>
    /// Holds the sender and arguments of a UI event forwarded to a command; both may be null.
    /// </summary>
    class ElementEventObject
    {
        /// <summary>
        /// 对象
        /// </summary>
        public object? Sender { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public object? EventArgs { get; set; }
    }
}
