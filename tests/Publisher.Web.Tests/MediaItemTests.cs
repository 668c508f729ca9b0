using System.Collections.Generic;
using PoINT.Net;
using PoINT.Net.Flags;
using Publisher.Web;
using Xunit;

namespace Publisher.Web.Tests
{
  public class MediaItemTests
  {
    // A bin with defect management reports the smaller capacity: the pages still preselect the
    // medium of that type whose capacity or defect capacity it is, and no other.
    [Fact]
    public void DefaultBinWithDefectManagedBluRayPreselectsOnlyThatMedium()
    {
      MediaType[] defaultList = new MediaType[] { new MediaType(MediaTypes.BD_RSR, 11826176) };
      List<MediaItem.MediaTypeName> preselected = new List<MediaItem.MediaTypeName>();

      foreach (MediaItem mediaItem in MediaItem.MediaItemList)
      {
        if (Tools.IsMediaTypeInDefaultList(mediaItem, defaultList))
        {
          preselected.Add(mediaItem.GetMediaTypeName);
        }
      }

      Assert.Equal(MediaItem.MediaTypeName.BD_R_25GB, Assert.Single(preselected));
    }
  }
}
