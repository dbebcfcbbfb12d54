/*
 * Drives a camera page for the machine currently selected in the app, and the constructor points
 * the web API client at that machine's IP and sets the title. Appearing starts a background loop
 * that polls the camera image, decodes its base64 payload and writes it into one of two image
 * slots. It then swaps two visibility flags so the view can show the new frame. Disappearing
 * cancels that loop through the token source made in Start, so Stop needs Start to have run first.
 * The zoom and move commands each send one keyword to the camera.
 */
using System.Windows.Input;
using PrideTro.Utils;

namespace PrideTro.Ccd.ViewModels;
internal class CcdPageViewModel : ViewModelBase
{
	#region Properties
	string _pageTitle;
	public string PageTitle
	{
		get { return _pageTitle; }
		set
		{
			if (String.Equals(_pageTitle, value, StringComparison.Ordinal))
				return;

			_pageTitle = value;

			OnPropertyChanged(nameof(PageTitle));
		}
	}

	ImageSource _ccdImage;
	public ImageSource CcdImage
	{
		get { return _ccdImage; }
		set
		{
			if (Object.Equals(_ccdImage, value))
				return;

			_ccdImage = value;

			OnPropertyChanged(nameof(CcdImage));
		}
	}
	ImageSource _ccdImage2;
	public ImageSource CcdImage2
	{
		get { return _ccdImage2; }
		set
		{
			if (Object.Equals(_ccdImage2, value))
				return;

			_ccdImage2 = value;

			OnPropertyChanged(nameof(CcdImage2));
		}
	}

	bool _ImageVisible;
	public bool ImageVisible
	{
		get { return _ImageVisible; }
		set
		{
			if (_ImageVisible == value)
				return;

			_ImageVisible = value;

			OnPropertyChanged(nameof(ImageVisible));
		}
	}

	bool _ImageVisible2;
	public bool ImageVisible2
	{
		get { return _ImageVisible2; }
		set
		{
			if (_ImageVisible2 == value)
				return;

			_ImageVisible2 = value;

			OnPropertyChanged(nameof(ImageVisible2));
		}
	}

	string _testText = "testtesttest";
	public string TestText
	{
		get { return _testText; }
		set
		{
			if (String.Equals(_testText, value, StringComparison.Ordinal))
				return;

			_testText = value;

			OnPropertyChanged(nameof(TestText));
		}
	}

	#endregion
	#region Commands

	/// <summary>
	/// Each get builds a new Command instance.
	/// </summary>
	public Command<ElementEventObject> AppearingCommand
	{
		get
		{
			return new Command<ElementEventObject>(AppearingExecute);
		}
	}
	public Command<ElementEventObject> DisappearingCommand
	{
		get
		{
			return new Command<ElementEventObject>(DisappearingExecute);
		}
	}
	#endregion
	#region Command Executers
	async void ZoomInExecute() {
		await _webApi.CameraZoom(0, 1, "tele");
	}

	async void ZoomOutExecute() {
		await _webApi.CameraZoom(0, 1, "wide");

	}
	async void UpExecute() {
		await _webApi.CameraMove(0, 1, "up");
	}

	async void DownExecute() {
		await _webApi.CameraMove(0, 1, "down");
	}

	async void LeftExecute() {
		await _webApi.CameraMove(0, 1, "left");

	}

	async void RightExecute(ElementEventObject obj) {
		await _webApi.CameraMove(0, 1, "right");
	}

	async void HomeExecute() {
		await _webApi.CameraMove(0, 1, "home");
	}

	#endregion

	/// <summary>
	/// Created with the field, before the constructor assigns its IP.
	/// </summary>
	INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();

	CancellationTokenSource cancellationTokenSource;

	public CcdPageViewModel()
	{
		var currentMachine = ((App)Application.Current).CurrentMachine;
		_webApi.IP = currentMachine.IP;
		PageTitle = "CCD - " + ((App)Application.Current).CurrentMachine.Name;
	}

	public ICommand GetImageClicked => new Command(async () =>
	{
		var res = await _webApi.GetCcdImage();

		if (res.State == 0) {
		byte[] imageBytes = Convert.FromBase64String(res.Values);
		// The factory opens a new stream over the same bytes each time the image source is read.
		CcdImage = ImageSource.FromStream(() => new MemoryStream(imageBytes));

		}
	});

	public ICommand ZoomInCommand => new Command(ZoomInExecute);
	public ICommand ZoomOutCommand => new Command(ZoomOutExecute);
	public ICommand UpCommand => new Command(UpExecute);
	public ICommand DownCommand => new Command(DownExecute);
	public ICommand LeftCommand => new Command(LeftExecute);
	public Command<ElementEventObject> RightCommand => new Command<ElementEventObject>(RightExecute);
	public ICommand HomeCommand => new Command(HomeExecute);


	void GetImage(CancellationTokenSource cts) {
		Task.Run(async () => {
			while (!cts.IsCancellationRequested) {
				var res = await _webApi.GetCcdImage();

				// A non-zero State skips the frame. Otherwise the frame goes into the hidden slot,
				// and after 300 ms that slot is shown and the other is hidden. With ImageVisible
				// false the frame goes to CcdImage, and the next frame goes to CcdImage2.
				if (res.State == 0) {
					byte[] imageBytes = Convert.FromBase64String(res.Values);
					var img = ImageSource.FromStream(() => new MemoryStream(imageBytes));
					if (ImageVisible == false) {
						CcdImage = img;
						await Task.Delay(300);
						ImageVisible = true;
						ImageVisible2 = false;
					}
					else {
						CcdImage2 = img;
						await Task.Delay(300);
						ImageVisible2 = true;
						ImageVisible = false;
					}
				}
				// Waits after every pass, whether or not it succeeded. Cancellation is checked
				// only at the top of the loop, so a pass in progress finishes after Stop.
				await Task.Delay(200);
			}
		});
	}

	void AppearingExecute(ElementEventObject obj)
	{
		Start();
	}

	void DisappearingExecute(ElementEventObject obj)
	{
		Stop();
	}


	public void Start()
	{
		Console.WriteLine("sTART");
		// Each Start makes a new source, and Stop cancels only the latest one.
		cancellationTokenSource = new CancellationTokenSource();
		GetImage(cancellationTokenSource);


	}


	public void Stop()
	{
		Console.WriteLine("STOP");

		// Signals the running loop to exit at its next check.
		cancellationTokenSource.Cancel();
	}


}
