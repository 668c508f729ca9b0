namespace PoINT.LabelEditor
{
  /// <summary>
  /// Summary description for ILabelFile.
  /// </summary>
  public interface ILabelFile
  {
    ILabel LoadLabel();
    void StoreLabel(ILabel label);
    string Path { get; }
    bool ConversionError { get; }
    LabelFileVersion Version { get; }
  }

  public enum LabelFileVersion
  {
    Previous = 0,                       // still in migration period, used to identify und support old files
    Version1                            // current supported version
  }
}
