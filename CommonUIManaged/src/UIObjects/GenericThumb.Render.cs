using System;

namespace CommonUIManaged.UIObjects
{
	public partial class GenericThumb
	{
		/// <summary>
		/// A thumb for video files or for images (any other type).
		/// </summary>
		public GenericThumb(FILE_TYPE_SUPPORTED type)
		{
			thumb_type = (type == FILE_TYPE_SUPPORTED.VIDEO) ? ThumbType.video : ThumbType.image;
		}

		/// <summary>
		/// Makes the thumbnail of Path at the size of surface and fires event_complete with it;
		/// files that are no image get their shell icon.
		/// </summary>
		public void Render(Bitmap surface)
		{
			m_surface = surface;
			renderImage(surface);
		}
	}
}
