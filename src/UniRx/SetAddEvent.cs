namespace UniRx
{
    /// <summary>
    /// Raised by a reactive set when an item is added.
    /// </summary>
    public struct SetAddEvent<T>
    {
        public T Value { get; private set; }

        public SetAddEvent(T value)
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
