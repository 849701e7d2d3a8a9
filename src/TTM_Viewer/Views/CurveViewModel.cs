namespace TTM_Viewer.Views
{
    /// <summary>
    /// A plain item in the curve selection list: product, channel and curve name.
    /// </summary>
    public class CurveViewModel
    {
        public string Product { get; set; }
        public string Channel { get; set; }
        public string Value { get; set; }
    }
}
