namespace TTM_Viewer.Behaviours
{
    /// <summary>
    /// The kind of chart series that SeriesBehaviour creates for a SeriesViewModel.
    /// </summary>
    public enum SeriesTypeEnum
    {
        ScatterLineSeries
    }
}
