/*
 * Lists one folder's programs from GetFile and lets the user give a program a picture. UploadAsync
 * picks a photo on the phone, posts it with the program's file name to the same folder, shows a
 * toast with the outcome and reloads the list.
 */
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows.Input;
using DynamicToast;
using PrideTro.ProgramImage.Models;
using PrideTro.Resources.Localization;
using static PrideTro.ProgramImage.Models.ProgramModel;

namespace PrideTro.ProgramImage.ViewModels;

/// <summary>
/// One folder's programs with their pictures; tapping a program picks a photo on the phone and
/// uploads it as that program's picture.
/// </summary>
internal class ProgramImageTabViewModel : ViewModelBase, IDataCatcher
{
    private readonly INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();
    private readonly ImagePath path;

    public ProgramImageTabViewModel(ImagePath path)
    {
        this.path = path;
        // The machine's IP is read once, here; this tab keeps talking to that machine.
        webApi.IP = ((App)Application.Current).CurrentMachine.IP;
    }

    public ObservableCollection<ProgramModel> Programs { get; } = new();

    public ToastAction ShowToast { get; } = new ToastAction();

    public ICommand UploadCommand => new Command<ProgramModel>(async program => await UploadAsync(program));

    /// <summary>
    /// Starts loading without waiting for it; each start reloads the list.
    /// </summary>
    public void Start() => _ = LoadAsync();

    public void Stop()
    {
    }

    private async Task LoadAsync()
    {
        var result = await webApi.GetFile<List<ProgramModel>>(path);
        // On failure the list keeps whatever it showed before.
        if (result.State != 0) return;
        Programs.Clear();
        foreach (var program in result.Values)
        {
            Programs.Add(program);
        }
    }

    private async Task UploadAsync(ProgramModel program)
    {
        var photo = await MediaPicker.Default.PickPhotoAsync();
        // Cancelling the picker gives null, which only shows a warning.
        if (photo == null)
        {
            ShowToast.ShowToastAction(DynamicToastTypes.Warning, language.NoPictureSelected);
            return;
        }
        // Disposing the form when the method ends also disposes the file stream it wraps.
        using var form = new MultipartFormDataContent
        {
            { new StringContent(program.FileName), "fileName" },
            { new StreamContent(File.OpenRead(photo.FullPath)), "file", photo.FileName },
        };
        var result = await webApi.UploadProgramImage<bool>(form, path);
        ShowToast.ShowToastAction(result.State == 0 ? DynamicToastTypes.Success : DynamicToastTypes.Error,
            result.State == 0 ? language.Success : language.Fail);
        // Reloads after success and failure alike, so the list shows the controller's current
        // pictures.
        await LoadAsync();
    }
}
