namespace PDFCore.PDF
{
    /// <summary>
    /// Paper size for ImageToPDF's page_size; 0 keeps the image's own size.
    /// </summary>
    public enum PageSizeType
    {
        Original,
        A1,
        A2,
        A3,
        A4,
        A5,
        A6
    }

    /// <summary>
    /// Margin for ImageToPDF's page_margin; 0 means no margin.
    /// </summary>
    public enum PageMargin
    {
        None,
        Middle,
        Large
    }
}
