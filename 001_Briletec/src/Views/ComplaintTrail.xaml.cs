/*
 * Shows the message history of the complaint held in StaticData.currentComplaint as a chat list,
 * and lets the user post a new message. Loading parses the numeric complaint ID, stores it in
 * StaticData.ComplaintId, fetches the trail from the web service and maps each entry to a left or
 * right aligned bubble. Posting sends that stored ID with the user's ITS number and
 * StaticData.complaintStatus, and on success appends the message locally instead of reloading. The
 * chatitems list is shared by both paths and rebound to the list view after each change.
 */
using Briletec.Helper;
using Briletec.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briletec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComplaintTrail : ContentPage
	{
        List<ComplaintChatPageModel> chatitems = new List<ComplaintChatPageModel>();
		public ComplaintTrail ()
		{
			InitializeComponent ();
            loadComplaintTrails();
        }
        private async void loadComplaintTrails() 
        {
            LoadingGrid.IsVisible = true;
            WebLayer.Webservice webservice = new WebLayer.Webservice();
            var TrailitemId = StaticData.currentComplaint.ComplaintId.Split(' ');
            // Closed complaints keep their history visible but hide the send controls, so no reply
            // can be entered.
            if (StaticData.currentComplaint.ComplaintStatus == "Closed")
            {
                SendControls.IsVisible = false;
            }

            // The display ID is split on spaces and the second token parsed, so "ID 57" yields 57;
            // a missing or non-numeric second token makes this step throw.
            StaticData.ComplaintId = Int32.Parse(TrailitemId[1]);
            var Items = await webservice.GetComplaintTrailByComplaintId(StaticData.ComplaintId);
            foreach (var item in Items)
            {
                ComplaintChatPageModel chatitem = new ComplaintChatPageModel();
                chatitem.ChatText = item.Comments;
                // Entries with UserType "U" are the user's and sit on the right with the profile
                // picture; any other type is drawn as an admin message on the left.
                if(item.UserType == "U")
                {
                    chatitem.isAdminChat = false;
                    chatitem.isUserChat = true;
                    chatitem.HorizontalAlignment = LayoutOptions.End;
                    chatitem.textAlignment = TextAlignment.End;
                    // An empty picture path, or an exception while reading the profile such as a
                    // null UserProfile, falls back to the bundled picuser.png.
                    try
                    {
                        if (StaticData.UserProfile.ProfilePicture != "")
                        {
                            chatitem.UserChatImage = StaticData.UserProfile.ProfilePicture;

                        }
                        else
                        {
                            chatitem.UserChatImage = "picuser.png";
                        }
                    }
                    catch (Exception e)
                    {
                        chatitem.UserChatImage = "picuser.png";
                    }

                }
                else
                {
                    chatitem.isAdminChat = true;
                    chatitem.isUserChat = false;
                    chatitem.HorizontalAlignment = LayoutOptions.Start;
                    chatitem.textAlignment = TextAlignment.Start;
                }
                chatitem.SentDateTime = item.CreatedDateTime;
                chatitems.Add(chatitem);
            }
            ConcernChatListView.ItemsSource = chatitems;
            LoadingGrid.IsVisible = false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private async void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Empty or null input is rejected before any request is made, and the overlay is
                // never shown.
                if (SendEntryText.Text == "" || SendEntryText.Text == null)
                {
                    await DisplayAlert("Error", "Please Enter Text", "Close");
                    return;
                }
                LoadingGrid.IsVisible = true;
                ComplaintTrailInsert ct = new ComplaintTrailInsert();
                ct.ComplaintId = StaticData.ComplaintId;
                ct.ITSId = StaticData.UserProfile.ITSNo;
                ct.Message = SendEntryText.Text;
                ct.status = StaticData.complaintStatus;
                WebLayer.Webservice webservice = new WebLayer.Webservice();
                var response = await webservice.PostTrailMessage(ct);
                // Only the exact reply "Success" counts as posted; the new bubble takes the
                // device's local time, not a server timestamp.
                if(response == "Success")
                {
                    ComplaintChatPageModel chatitem = new ComplaintChatPageModel();
                    chatitem.ChatText = SendEntryText.Text;
                    chatitem.isAdminChat = false;
                    chatitem.isUserChat = true;
                    chatitem.SentDateTime = DateTime.Now;
                    chatitem.HorizontalAlignment = LayoutOptions.End;
                    chatitem.textAlignment = TextAlignment.End;
                    try
                    {
                        if (StaticData.UserProfile.ProfilePicture != "")
                        {
                            chatitem.UserChatImage = StaticData.UserProfile.ProfilePicture;

                        }
                        else
                        {
                            chatitem.UserChatImage = "picuser.png";
                        }
                    }
                    catch (Exception e1)
                    {
                        chatitem.UserChatImage = "picuser.png";
                    }
                    chatitem.SendingStatus = "Sent";
                    chatitems.Add(chatitem);
                    // ItemsSource is cleared and set again because a plain List raises no change
                    // notifications, and setting the same list again would not refresh the view.
                    ConcernChatListView.ItemsSource = null;
                    ConcernChatListView.ItemsSource = chatitems;
                    SendEntryText.Placeholder = "Enter a new Message";
                    SendEntryText.Text = "";
                }
                else 
                {
                    await DisplayAlert("Error Occured", "The Item Cannot be added now, please try again later", "Okay");
                }
                LoadingGrid.IsVisible = false;
            }
            catch (Exception e1)
            {
                LoadingGrid.IsVisible = false;
                await DisplayAlert("Error Occured", "The Item Cannot be added now, please try again later", "Okay");
            }


        }


    }
}
