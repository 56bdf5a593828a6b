namespace Rendalor.SDK.Entity
{
    /// <summary>
    /// A label model and its screen size in pixels, read from TagType.xml.
    /// </summary>
    internal sealed class TagTypeEntity
    {
        public int TypeID { get; set; }
        public string TypeName { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
