namespace PrideTro.ProgramImage.Models;

/// <summary>
/// A program in one of the controller's folders, with its picture (Base64 PNG or JPEG, or none),
/// as GetFile lists it.
/// </summary>
public class ProgramModel
{
    /// <summary>
    /// The folder that a program image is read from and uploaded to.
    /// </summary>
    public enum ImagePath
    {
        HD,
        MEM
    }

    public string FileName { get; set; }

    public string Image { get; set; }

    public bool HasImage => !string.IsNullOrEmpty(Image);

    public ImageSource Picture => HasImage ? ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Image))) : null;
}
