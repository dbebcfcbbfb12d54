namespace PrideTro.ProgramImage.Models;

/// <summary>
/// A program in one of the controller's folders, with its picture.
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
}
