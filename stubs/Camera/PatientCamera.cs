// Stand-in for the camera capture component the patient picture button hands off to (a device, not
// rebuilt): Capture takes a picture and raises FireCaptureCompleted, or FireCaptureCanceled when
// no picture can be taken. The picture is a plain generated image.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Stubs.Camera
{
    public class PatientCamera
    {
        /// <summary>Raised when a picture was taken.</summary>
        public event EventHandler FireCaptureCompleted;
        /// <summary>Raised when the capture was given up.</summary>
        public event EventHandler FireCaptureCanceled;

        /// <summary>The last picture taken (PNG bytes).</summary>
        public byte[] Picture { get; private set; }

        public void Capture()
        {
            try
            {
                using (Bitmap bmp = new Bitmap(120, 160))
                using (Graphics g = Graphics.FromImage(bmp))
                using (MemoryStream ms = new MemoryStream())
                {
                    g.Clear(Color.LightSteelBlue);
                    g.FillEllipse(Brushes.Bisque, 30, 20, 60, 75);
                    bmp.Save(ms, ImageFormat.Png);
                    Picture = ms.ToArray();
                }
            }
            catch (Exception)
            {
                FireCaptureCanceled?.Invoke(this, EventArgs.Empty);
                return;
            }
            FireCaptureCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
