/*
 * Drives a bitmap through a fixed 240-frame fade cycle. The constructor fixes the frame count,
 * alpha range 0 to 255 and speed. Each animation tick first loads the image when Preload is off,
 * then the effect step computes alpha from the current frame and requests a redraw of the item
 * area.
 */
using System;
using System.Xml;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;

namespace VelmeNix.Controls
{
	public class BackgroundAnimation : Bitmap
	{
		public BackgroundAnimation(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			m_frameCount = 240;
			m_startingAlpha = 0;
			m_endingAlpha = 255;
			m_effect = Effect.Fade;
			m_speed = 70;
		}

		public override void Loaded()
		{
			base.Loaded ();
		}

        protected override void OnAnimate(object sender, EventArgs arg)
        {            
            if (!Preload)
            {                
                LoadImage();
            }

            base.OnAnimate(sender, arg);
        }

		protected override void DoEffectAnimation()
		{
			if(!Visible)
			{
				Visible = true;
			}
			if(m_currentFrame>=m_frameCount)
			{
				ResetAnimations();
			}
			int deltaAlpha = 0;
			// first 60 frame increase visibility of Hologram, then keep 20 frame
			// then decrease visibility and keep the final state  
			if(m_currentFrame<60)
			{
				// Integer division: 255/60 gives 4, so alpha ramps 0, 4, … 236 by frame 59, then
				// jumps to 255.
				deltaAlpha = Math.Abs(m_endingAlpha - m_startingAlpha)/60;
				m_alpha = deltaAlpha*m_currentFrame;
			}
			else if(m_currentFrame<80)
			{
				m_alpha = m_endingAlpha;
			}
			else if(m_currentFrame<200)
			{
				// 255/120 gives 2, so alpha falls from 255 at frame 80 to 17 at frame 199, then
				// drops to 0.
				deltaAlpha = Math.Abs(m_endingAlpha - m_startingAlpha)/120;
				int frame = m_currentFrame - 80;
				m_alpha = m_endingAlpha - deltaAlpha*frame;
			}
			else
			{
				m_alpha = m_startingAlpha;
			}
			// The frame only advances once an image is loaded, so the cycle waits on it.
			if(m_image!=null)
			{
				m_currentFrame++;
			}

			CommonUIManaged.D3DApp.theApp.RenderArea(m_itemRect);
		}
	}
}
