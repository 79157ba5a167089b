/*
 * Exposes one ChannelInfo as display strings. When a channel is held, each getter copies the
 * channel's current value into its backing field and returns it. A value set through a setter
 * therefore raises change notification but is replaced on the next read. With a null channel the
 * getters return whatever was last set, which is null at first.
 */
using DorriRo.Core.ViewModels;
using DorriRo.Model;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    public class WinChanDetailViewModel : ViewModelBase
    {
        private ChannelInfo channelInfo;

        private string channelName;
        public string ChannelName
        {
            get
            {
                if (channelInfo != null)
                {
                    channelName = channelInfo.ChanName;
                }

                return channelName;
            }
            set { SetProperty(ref channelName, value); }
        }

        private string channelType;
        public string ChannelType
        {
            get
            {
                if (channelInfo != null)
                {
                    // A key missing from ChanType.dicChanType leaves the previous value, which is
                    // null until one is set.
                    if (ChanType.dicChanType.ContainsKey(channelInfo.ChanTypeKey))
                        channelType = ChanType.dicChanType[channelInfo.ChanTypeKey];
                }
                return channelType;
            }
            set { SetProperty(ref channelType, value); }
        }

        private string chanID;
        public string ChanID
        {
            get
            {
                if (channelInfo != null)
                {
                    // Converted on each read, so the string follows any later change to the
                    // channel's ID.
                    chanID = channelInfo.ChanID.ToString();
                }

                return chanID;
            }
            set { SetProperty(ref chanID, value); }
        }


        private string chanNo;
        public string ChanNo
        {
            get
            {
                if (channelInfo != null)
                {
                    chanNo = channelInfo.ChanNo;
                }

                return chanNo;
            }
            set { SetProperty(ref chanNo, value); }
        }


        private string ip;
        public string IP
        {
            get
            {
                if (channelInfo != null)
                {
                    // Address and port joined by a colon; a null ChanIP gives ":" followed by the
                    // port.
                    ip = channelInfo.ChanIP + ":" + channelInfo.ChanPort;
                }
                return ip;
            }
            set { SetProperty(ref ip, value); }
        }

        private string channelIndex;
        public string ChannelIndex
        {
            get
            {
                if (channelInfo != null)
                {
                    channelIndex = channelInfo.ChanIndex.ToString();
                }

                return channelIndex;
            }
            set { SetProperty(ref channelIndex, value); }
        }

        /// <summary>
        /// The channel is only stored; changes to its fields raise no notification from this class.
        /// </summary>
        public WinChanDetailViewModel(ChannelInfo channel)
        {
            channelInfo = channel;
        }

    }
}
