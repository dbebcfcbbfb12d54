/*
 * Plain data record for one program file: name, size, edit time and path.
 */
namespace PrideTro
{
    public class FileModel
    {
        public string fileName { get; set; }
        public string fileSize { get; set; }
        public string editTime { get; set; }
        public string filePath { get; set; }
    }
}
