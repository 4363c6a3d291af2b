/*
2014/12/24
유저정보와 선물정보등을 가지고 있는 데이터 클래스입니다.
*/
namespace Common.Facebook{
	using UnityEngine;
	public class FacebookUser : MonoBehaviour {

	public	string uid;
	public	string name;
	public	string firstName;
	public	string profileImage;
	public	int level;
	public	int star;
	public	int rank;
	public	bool acceptsGift;
	public	int collectBonusTime;
	
	// 하트받기를 할때 현재 콜라보 창이 열려있는지 여부 등록.
	public bool collectingBonus;

	public	FacebookUser(){

	}



	public void FaceBookUser(string _uid,string _name = "",string _fname = "",string _url = "",bool _gift=true)
	{
		uid = _uid;
		name = _name;
		firstName = _fname;
		profileImage = _url;
		acceptsGift = _gift;

		collectingBonus = false;
	}


	/// <summary>
	/// The default collect time of 99999 keeps isCollectable false until deductCollectTime brings
	/// the count down to zero or below.
	/// </summary>
	public void setStat(int _level,int _star,int _rank,int _collectTime = 99999)
	{
		level = _level;
		star = _star;
		rank = _rank;
		collectBonusTime = _collectTime;
	}

	/// <summary>
	/// This collects only when the count is strictly below zero and no collect is already running.
	/// Otherwise it only clears acceptsGift, and only when it was set.
	/// </summary>
	public void sendGift()
	{
		// 콜라보하트(collectBonus)가 가능한 상태일 경우 하트 받기(collect()).
		if(collectBonusTime < 0 && !collectingBonus)
		{
			collect();
		}
		else if(acceptsGift)
		{
			acceptsGift = false;
		}

	}


	//1. 선물보내기가 되어 있다면 한번 더 누루는 순간 취소
	// 성공시 선물보내기가 트루,
	//선물하기가 트루일 경우에만 실행
	public void cancelGift()
	{
		acceptsGift = true;
	}


	public void confirmGift()
	{
		acceptsGift = false;
	}

	//보내기 눌렀을 경우 보내줄 function
	public void collect()
	{
	}

	//2. 카운팅이 0이하일때 얼마나 지낫는지 확인
	public bool isCollectable()
	{
		// Here zero already counts as collectable, while sendGift needs a value below zero.
		if(collectBonusTime <= 0){return true;}
		else{ return false;}

	}

	//3. 템처리로 너무 오래 지났을 때를 대비해 insert하기
	public void deductCollectTime(int _amount)
	{
		collectBonusTime -= _amount;

		if(isCollectable() && collectBonusTime + _amount >= 0)
		{
		}
	}
	}//end
}//end
