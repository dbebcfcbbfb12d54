/*
 * Declares converting a HEIC file at one path into a JPG file at another.
 */
namespace PrideTro.Helpers
{
    public interface IHeicToJpgService
    {
        void ConvertHeicToJpg(string heicFilePath, string jpgFilePath);
    }
}
