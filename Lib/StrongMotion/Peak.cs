namespace StrongMotion
{
    /// <summary>
    /// 最大値または最小値を管理する構造体
    /// </summary>
    public struct Peak
    {
        public int At;        // Position index
        public double Value; // Value at index

        /// <summary>
        /// The value comes first and the index second, which is the reverse of the field order.
        /// </summary>
        public Peak(double v, int a)
        {
            Value = v;
            At = a;
        }
    };

    /// <summary>
    /// 最大値または最小値を管理する構造体（平面）
    /// </summary>
    public struct Peak2d
    {
        public int At;        // Position index
        public double Value; // Composite value at index
        public double XValue; // Horizontal-1 value at index
        public double YValue; // Horizontal-2 value at index
        /// <summary>
        /// The composite value comes first, then the two horizontal components, and the index comes
        /// last.
        /// </summary>
        public Peak2d(double v, double x, double y, int a)
        {
            Value = v;
            XValue = x;
            YValue = y;
            At = a;
        }
    };
}
