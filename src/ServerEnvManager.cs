using UnityEngine;
using System;
using System.Collections.Generic;


//--------------------------------------------------------------------------
//! 서버에서 관리하는 Env 처리.
//--------------------------------------------------------------------------
public class ServerEnvManager : MonoBehaviour 
{
	public static ServerEnvManager Instance = null;
	
	
	public enum ServerEnvEnum
	{
		kUnknown = 0,		
		a_coupon, //안드로이드 쿠폰 //=1;
		i_coupon, //아이폰 쿠폰 //=2;
	};
		
	
	//! 환경값을 요청리스트, Control의 Event를 셋팅한다. 서버에서 정보를 받으면, 이 Event를 Execute() 처리한다.
	public Dictionary<ServerEnvEnum, EventDelegate> _requestEnvList = new Dictionary<ServerEnvEnum, EventDelegate>();

	
	void Awake() 
	{
		// A duplicate is destroyed, but DontDestroyOnLoad still runs on it.
		if (Instance == null) 
		{
			Instance = this;
		}
		else {
			UnityEngine.Object.Destroy(this.gameObject);
		}
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
	}
	void Start()
	{
		PacketManager.Instance.AddPacket(PacketType.Get_Env, new EventHandler(Recv_S2C_GetEnv));
	}
	
	
	//현재 화면에서 읽어야할 Env 값을 리스트에 추가한다.
	public void GetServerEnv(ServerEnvEnum envType, EventDelegate del)
	{
		if (envType == ServerEnvEnum.kUnknown)
		{
			//없는 타입입니다.			
			return;
		}
		if (del == null)
		{
			//요청처리 대상이 없습니다.
			return;
		}

		if (_requestEnvList.ContainsKey(envType) == true)
		{
			// Only one callback is kept per type, so a later request replaces an earlier screen's
			// callback before the reply arrives.
			_requestEnvList[envType] = del;						
		}
		else
		{
			_requestEnvList.Add(envType, del);
		}

		//서버로 환경값을 요청한다.
		Send_C2S_GetEnv(envType);
	}

	
	private void Send_C2S_GetEnv(ServerEnvEnum envType)
	{
		//이전에 동일 요청을 했다면 동일 리스트에 속해있지만, Del 이 이전 Control로 처리되기 때문에 한번 더 셋팅해준다.		
		CPacket packet = new CPacket();

		C2S_GetEnv protocol = new C2S_GetEnv();
		protocol.name = envType.ToString();

		packet.AddBsonPacket(protocol, PacketType.Get_Env);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}
	
	//예외처리
	private void Recv_S2C_GetEnv(CPacket packet)
	{
		if (packet  == null) return;
		S2C_GetEnv env = packet.GetBsonPacket<S2C_GetEnv>();

		if (env == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(env.name) == true)
		{
			return;
		}

		///A. 받은 값 확인 로직 (이벤트는 최초 1회 해당 작업을 해준다)
		//타입 구하기
		ServerEnvEnum envType = (ServerEnvEnum)Enum.Parse(typeof(ServerEnvEnum), env.name, true);
		//result value
		int result = env.result;

		// Zero is the success result. On any other result the callback is not run but is still
		// removed below.
		if (result == 0)
		{
			if (_requestEnvList.ContainsKey(envType) == true)
			{
				//값 셋
				EventDelegate del = _requestEnvList[envType];
				// The callback's first parameter must exist to receive the value.
				del.parameters[0].value = env.value;

				//실행
				del.Execute();
			}
		}

		//기능(동작) 실행후 List에서 삭제해준다.
		_requestEnvList.Remove(envType);
	}
	

}
