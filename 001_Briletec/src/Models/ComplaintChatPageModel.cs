/*
 * Describes one chat bubble for display: which side sent it, its text, an image as a string and as
 * an ImageSource, alignment settings, a sending status and a send time.
 */
using System;
using Xamarin.Forms;

namespace Briletec.Models
{
    public class ComplaintChatPageModel
    {
        public bool isAdminChat { get; set; }
        public string ChatText { get; set; }
        public bool isUserChat { get; set; }
        public string UserChatImage { get; set; }

        public ImageSource _UserChatImage{ get; set; }
        public TextAlignment textAlignment { get; set; }

        public LayoutOptions HorizontalAlignment { get; set; }

        public string SendingStatus { get; set; }  

        public DateTime SentDateTime { get; set; }

    }
}
