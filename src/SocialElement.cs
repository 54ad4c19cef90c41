using System;

#if ((UNITY_IOS && !(NETFX_CORE)) || UNITY_ANDROID)
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TK.GameSocial;
using TK.SsgApiNS.Operations;
using UnityEngine.SocialPlatforms.GameCenter;
#endif

[Serializable]
public class SocialElement
{
	public string name;
	public string androidId;
	public string iosId;
}
