/*
 * One app entry: its name, icon, page or tab page types, full-screen flag and required version,
 * defaulting to "A09U3".
 */
namespace PrideTro.Models;
public class AppItem
{
    public string AppName { get; set; }

    public ImageSource AppIcon { get; set; }

    public bool AppFullScreen { get; set; }

    public Type AppPageType { get; set; }

    public string AppNeedVersion { get; set; } = "A09U3";

    public List<Type> TabPageType { get; set; }

    public bool IsTabPage { get; set; }

}
