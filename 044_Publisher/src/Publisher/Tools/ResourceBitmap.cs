/*
 * Wraps a Bitmap that is either loaded from an embedded resource under Publisher.Images or
 * supplied by the caller, and converts implicitly to Image and Bitmap. When no bitmap is held, the
 * size, pixel and HBITMAP accessors return zero sizes, black or IntPtr.Zero. Scaling replaces the
 * bitmap with a thumbnail that the wrapper then owns. Dispose frees loaded or scaled bitmaps but
 * not a caller-supplied one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

using Publisher.Properties;

namespace Publisher.Tools
{
  public sealed class ResourceBitmap : IDisposable
  {
    Bitmap m_bitmap;
    Stream m_stream;
    bool m_ownsBitmap;

    public ResourceBitmap(String fileName)
    {
      if (fileName == null)
        throw new ArgumentNullException("fileName");

      // Failures during the load, such as an empty name, a missing resource or unreadable image
      // data, surface as exceptions from this call.
      GetBitmapFromResource(fileName);

      if (m_bitmap == null)
        throw new ArgumentException(Resources.IDS_EXCEPTION_LOAD_BITMAP_FAILED);
    }

    public ResourceBitmap(Bitmap bitmap)
    {
      if (bitmap == null)
        throw new ArgumentNullException("bitmap");

      m_bitmap = bitmap;
    }

    /// <summary>
    /// Both conversions return the wrapped bitmap itself, so the result must not be used after
    /// Dispose, or after a Scale that frees the old bitmap.
    /// </summary>
    public static implicit operator Image(ResourceBitmap resourceBitmap)
    {
      if (resourceBitmap == null)
        return null;
      return resourceBitmap.m_bitmap;
    }

    public static implicit operator Bitmap(ResourceBitmap resourceBitmap)
    {
      if (resourceBitmap == null)
        return null;
      return resourceBitmap.m_bitmap;
    }

    public void Dispose()
    {
      CleanUp();
    }

    void GetBitmapFromResource(String imageName)
    {
      if (imageName == null || imageName.Length == 0)
        throw new ArgumentNullException("imageName");
      Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
      // The stream stays open alongside the bitmap because GDI+ needs a bitmap's source stream for
      // the bitmap's whole lifetime.
      CleanUp(); // make sure to free previously loaded bitmap and stream

      try
      {
        // For file name Save.png the resource looked up is Publisher.Images.Save.png.
        string resourceName = String.Format("Publisher.Images.{0}", imageName);
        m_stream = assembly.GetManifestResourceStream(resourceName);
        m_bitmap = new Bitmap(m_stream);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Only a resource-loaded or scaled bitmap is disposed here; a bitmap handed to the constructor has no
    /// stream, so it is left to its owner.
    /// </summary>
    void CleanUp()
    {
      if (m_stream != null || m_ownsBitmap)
      {
        if (m_bitmap != null)
        {
          m_bitmap.Dispose();
          m_bitmap = null;
        }
        if (m_stream != null)
          m_stream.Close();
        m_stream = null;
        m_ownsBitmap = false;
      }
    }

    public int Width { get { if (m_bitmap == null) return 0; return m_bitmap.Width; } }
    public int Height { get { if (m_bitmap == null) return 0; return m_bitmap.Height; } }
    public Size Size { get { if (m_bitmap == null) return new Size(0, 0); return m_bitmap.Size; } }

    public IntPtr GetHbitmap(Color background)
    {
      if (m_bitmap == null)
        return IntPtr.Zero;
      return m_bitmap.GetHbitmap(background);
    }

    public Color GetPixel(int x, int y)
    {
      if (m_bitmap == null)
        return Color.Black;
      return m_bitmap.GetPixel(x, y);
    }

    /// <summary>
    /// Only the width changes, so the aspect ratio is not kept: a 64x32 bitmap scaled to width 32
    /// becomes 32x32.
    /// </summary>
    public void ScaleWidth(int width)
    {
      if (m_bitmap == null)
        return;
      Scale(width, m_bitmap.Height);
    }

    public void ScaleHeight(int height)
    {
      if (m_bitmap == null)
        return;
      Scale(m_bitmap.Width, height);
    }

    public void Scale(int width, int height)
    {
      if (m_bitmap == null)
        return;

      // Asking for the current size does nothing: no thumbnail is made and ownership stays as it
      // was.
      if (m_bitmap.Height == height && m_bitmap.Width == width)
        return;

      // GetThumbnailImage requires an abort callback. ThumbnailCallback always returns false, so
      // the thumbnail is never aborted.
      Image.GetThumbnailImageAbort thumbnailCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
      // The thumbnail replaces the current bitmap; the previous one is released if this object owns it.
      Bitmap thumbnail = (Bitmap)m_bitmap.GetThumbnailImage(width, height, thumbnailCallback, IntPtr.Zero);
      CleanUp();
      m_bitmap = thumbnail;
      // Ownership is set after CleanUp, which clears the flag, so the thumbnail is freed by the
      // next CleanUp or Dispose.
      m_ownsBitmap = true;
    }

    private bool ThumbnailCallback()
    {
      return false;
    }

    /// <summary>
    /// Any load failure is swallowed and the caller's variable keeps its previous value, so callers
    /// have to check it themselves.
    /// </summary>
    public static void SafeLoadBitmap(ref ResourceBitmap bitmap, string name)
    {
      try
      {
        bitmap = new ResourceBitmap(name);
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Disposes the wrapper and nulls the caller's variable, so calling this again does nothing.
    /// </summary>
    public static void SafeDisposeBitmap(ref ResourceBitmap bitmap)
    {
      if (bitmap != null)
      {
        bitmap.Dispose();
        bitmap = null;
      }
    }
  }
}
