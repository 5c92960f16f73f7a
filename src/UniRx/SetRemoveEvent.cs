namespace UniRx
{
    /// <summary>
    /// Raised by a reactive set when an item is removed.
    /// </summary>
    public struct SetRemoveEvent<T>
    {
        public T Value { get; private set; }

        public SetRemoveEvent(T value)
            : this()
        {
            Value = value;
        }

        public override string ToString()
        {
            return string.Format("Value:{0}", Value);
        }
    }
}
