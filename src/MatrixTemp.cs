/// <summary>
/// Holds a template id and its dimension, both as strings.
/// </summary>
public struct  MatrixTemp
{
    public string TempID;
    public string Dimension;

}
