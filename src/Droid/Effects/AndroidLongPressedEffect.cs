/*
 * Platform effect that turns an Android long press into a call of the command that
 * LongPressedEffect holds for the element, passing that effect's command parameter. It hooks the
 * native control when there is one, otherwise the container, and on detach removes the handler
 * from the view chosen by the same test.
 */
using System;
using Android.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

namespace PrideTro.Droid.Effects
{
	class AndroidLongPressedEffect : PlatformEffect
    {
        /// <summary>
        /// Guards against subscribing twice, which would run the command twice per press.
        /// </summary>
        bool _attached;
        protected override void	OnAttached()
        {
            if(!_attached)
            {
                // Elements without a native Control take the long press on their Container.
                if (Control != null)
                {
                    Control.LongClickable = true;
                    Control.LongClick += Control_LongClick;
                }
                else
                {
                    Container.LongClickable = true;
                    Container.LongClick += Control_LongClick;
                }
                _attached = true;
            }
        }

        void	Container_Click(object	sender,	EventArgs  e)
        {
        }

        /// <summary>
        /// Command and parameter are read at press time, so changes made after attaching still
        /// apply; a missing command does nothing.
        /// </summary>
        void Control_LongClick(object	sender,	Android.Views.View.LongClickEventArgs  e)
        {
            LongPressedEffect.GetCommand(Element)?.Execute(LongPressedEffect.GetCommandParameter(Element));
            Console.WriteLine("123456");
        }

        protected override void OnDetached()
        {
            if (_attached)
            {
                if (Control != null)
                {
                    Control.LongClickable = true;
                    Control.LongClick -= Control_LongClick;
                }
                else
                {
                    Container.LongClickable = true;
                    Container.LongClick -= Control_LongClick;
                }
                _attached = false;
            }
        }
    }
}
