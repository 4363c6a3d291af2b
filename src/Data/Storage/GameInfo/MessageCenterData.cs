/*
 * Holds one message-center entry built from string fields. parameter is parsed only when a string
 * is given, so null leaves it 0, while a non-numeric string makes int.Parse throw; the constructor
 * never sets id, so it stays 0.
 */
namespace Data.Storage.GameInfo
{
	public class MessageCenterData
	{
		public int id;
		public string type;
		public int parameter;
		public string receiverUID;
		
		public string senderUID;
		public string senderName;
		public string senderFirstName;
		public string senderProfileImage;
		
		public MessageCenterData(
		                         string _senduid,
		                         string _recvuid,
		                         string _type,
		                         string _fb_name,
		                         string _fb_fname,
		                         string _fb_imgsrc,
		                         string _parameter)
		{


			type = _type;
			receiverUID = _recvuid;

			
			senderUID = _senduid;
			senderName = _fb_name;
			senderFirstName = _fb_fname;
			senderProfileImage = _fb_imgsrc;
			
			if (_parameter!=null) {
				parameter = int.Parse(_parameter);
			}

		}
	}//class MessageCenterData
	
}//namespace
