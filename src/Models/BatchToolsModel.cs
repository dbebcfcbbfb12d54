namespace PrideTro.Models;

/// <summary>
/// One block of the tool offset table, as GetToolOffsetData answers it: the four values of each
/// offset number from the block's first index on, in order.
/// </summary>
public class BatchToolsModel
{
    public List<double> Length { get; set; } = new();

    public List<double> LengthWear { get; set; } = new();

    public List<double> Radius { get; set; } = new();

    public List<double> RadiusWear { get; set; } = new();
}
