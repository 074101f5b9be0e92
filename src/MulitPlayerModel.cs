/*
 * Plain data holders for multiplayer state: the ball position, a pin's index, position and
 * rotation, a round's score and downed bottles, whether a shot happened, and a user's profile.
 * Every value is kept as a string, so callers format numbers and vectors before storing them and
 * parse them after reading. Each type has an empty constructor plus one that fills every property
 * in declaration order.
 */
using UnityEngine;

public class MulitPlayerBallModel   {

	public MulitPlayerBallModel(){
		
	}
	public MulitPlayerBallModel(string ballPostion ){
		this.ballPostion = ballPostion;
	}
	public string ballPostion{ get;set; } 
}



public class MulitPlayerPinModel   {

	public MulitPlayerPinModel(){
		
	}
	public MulitPlayerPinModel(string index ,string pinPostion,string pinRotation){
		this.index = index;
		this.pinPostion = pinPostion;
		this.pinRotation = pinRotation;
	}
	public string index{ get;set; } 
	public string pinPostion{ get;set; } 
	public string pinRotation{ get;set; } 
}


public class MulitPlayerRound:MonoBehaviour   {

	public MulitPlayerRound(){
		
	}

	/// <summary>
	/// Only this model derives from MonoBehaviour; the other models are plain classes.
	/// </summary>
	public MulitPlayerRound(string roundScore ,string downBottle){
		this.roundScore = roundScore;
		this.downBottle = downBottle;
	}
    
	public string roundScore{ get;set; } 

	public string downBottle{ get;set; } 
}


public class MulitPlayerStatus   {

	public MulitPlayerStatus(){
		
	}

	public MulitPlayerStatus(bool isShoot){
		// bool.ToString yields "True" or "False", so readers must match that capitalisation or use
		// bool.Parse.
		this.isShoot = isShoot.ToString();
	}	
	public string isShoot{ get;set; } 
}

public class MulitPlayerUser  {


	public MulitPlayerUser(){
		
	}
    /// <summary>
    /// Level, experience, coins and the three indices arrive as strings too; nothing is validated
    /// here.
    /// </summary>
    public MulitPlayerUser(string userName, string userLevel, string userExp, string userCoins,string userFbId,string userBallIndex,string userPinIndex,string userLaneIndex){
		this.userName = userName;
		this.userLevel = userLevel;
		this.userExp = userExp;
		this.userCoins = userCoins;
		this.userFbId = userFbId;
		this.userBallIndex = userBallIndex;
		this.userPinIndex = userPinIndex;
		this.userLaneIndex = userLaneIndex;
	}

	/// <summary>
	/// 用户名.
	/// </summary>
	/// <value>The name of the user.</value>
	public string userName{ get;set; } 
	/// <summary>
	/// 等级
	/// </summary>
	public string userLevel{get;set;}


	public string userExp{ get;set; } 
	/// <summary>
	/// 金币数
	/// </summary>
	public string userCoins{ get;set; } 
	public string userFbId{ get;set; } 


	public string userBallIndex{ get; set;}

	public string userPinIndex{ get; set;}

	public string userLaneIndex{ get; set;}
}
