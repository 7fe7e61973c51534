// Stand-in for the add-in portal (addin-portal.example), which can't be had here.
// Reached as the HTTP proxy, it serves the update logs of its data folder and records registration posts.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace AddinPortal
{
	/// <summary>
	/// Answers the add-in portal's update logs and registration posts
	/// </summary>
	public class Portal
	{
		#region Private Fields
		private readonly HttpListener _listener = new HttpListener();
		private readonly string _dataFolder;
		#endregion Private Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Portal"/> class.
		/// </summary>
		/// <param name="port">The port it listens on, for any host name.</param>
		/// <param name="dataFolder">The folder holding updates/ and registrations.txt.</param>
		public Portal(int port, string dataFolder)
		{
			_dataFolder = dataFolder;
			_listener.Prefixes.Add($"http://+:{port}/");
		}
		#endregion Constructor

		#region Public Methods
		/// <summary>
		/// Starts answering requests in the background.
		/// </summary>
		public void Start()
		{
			_listener.Start();
			Task.Run(Serve);
		}

		/// <summary>
		/// Stops listening.
		/// </summary>
		public void Stop()
		{
			_listener.Close();
		}

		/// <summary>
		/// Starts the portal: AddinPortal PORT DATA_FOLDER
		/// </summary>
		public static void Main(string[] args)
		{
			new Portal(int.Parse(args[0]), args[1]).Start();
			Console.WriteLine($"Add-in portal stand-in on port {args[0]}, data in {args[1]}");
			Thread.Sleep(Timeout.Infinite);
		}
		#endregion Public Methods

		#region Private Methods
		private async Task Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await _listener.GetContextAsync();
				}
				catch (Exception) when (!_listener.IsListening)
				{
					return;
				}
				Answer(context.Request, context.Response);
			}
		}

		private void Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = request.Url.AbsolutePath;
			string log = Path.Combine(_dataFolder, "updates", Path.GetFileName(path));

			if (request.HttpMethod == "GET" && path.StartsWith("/updates/") && File.Exists(log))
			{
				// An update log
				response.ContentType = "text/xml";
				byte[] body = File.ReadAllBytes(log);
				response.OutputStream.Write(body, 0, body.Length);
			}
			else if (request.HttpMethod == "POST" && path == "/registration/register.php")
			{
				// A registration: keep its form values as one line
				using (StreamReader reader = new StreamReader(request.InputStream))
					File.AppendAllText(Path.Combine(_dataFolder, "registrations.txt"), reader.ReadToEnd() + Environment.NewLine);
			}
			else
				response.StatusCode = 404;

			response.Close();
		}
		#endregion Private Methods
	}
}
