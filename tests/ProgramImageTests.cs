using PrideTro.ProgramImage.ViewModels;

namespace Tests;

public class ProgramImageTests
{
    [Fact]
    public void AnUploadedPictureIsListedBackForItsProgramAndACancelledPickSendsNothing()
    {
        var picture = Path.Combine(Path.GetTempPath(), "program-picture.png");
        // The test writes a tiny PNG to a temporary file for the photo command.
        File.WriteAllBytes(picture, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        var phone = TestApp.Open("ProgramImageView", "FLANGE");
        phone.Execute("tap MEM");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("O2000")));

        // The cancel answer is queued before the tap that opens the picker.
        phone.Execute("photo cancel");
        phone.Execute("tap O2000");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("No picture selected")));

        phone.Execute($"photo {picture}");
        phone.Execute("tap O2000");
        Assert.True(phone.WaitFor(() => phone.Screen().Contains("Success")));
        Assert.Contains("iVBORw0KGgoAAAANSUhEUgAAAAEAAAAB", TestApp.Ask("GetFile?path=MEM"));
        // The picture must be stored only in the MEM folder that was chosen, not in HD.
        Assert.DoesNotContain("iVBORw0KGgoAAAANSUhEUgAAAAEAAAAB", TestApp.Ask("GetFile?path=HD"));
        var tab = phone.Invoke(() => (ProgramImageTabViewModel)((ProgramImageViewModel)phone.Shell.CurrentPage.BindingContext).CurrentView.BindingContext);
        Assert.True(phone.WaitFor(() => tab.Programs.Single(p => p.FileName == "O2000").HasImage));
    }
}
