/*
 * Coin pickup that destroys itself after 12.4 seconds. Awake finds the Manager-tagged object for
 * GameMng and PPMng and loads the fall sound. Wall hits play that sound and push the coin
 * sideways. getMoney runs the pickup effects, credits the coin through PPMng and destroys the
 * coin.
 */
using UnityEngine;
using MyLibrary;
using MyLibrary.MyDataType;

public class Money : MonoBehaviour
{
	GameObject goManager;
	GameMng gcGame;
	PPMng gcPP;
	Vector3 dir;
	
	void Awake()
	{
		goManager = GameObject.FindGameObjectWithTag("Manager");
		gcGame = goManager.GetComponent<GameMng>();
		gcPP = goManager.GetComponent<PPMng>();
		gameObject.GetComponent<AudioSource>().clip = Resources.Load("Sounds/coin_fall") as AudioClip;
	}
	
	void Start()
	{
		//デストロイ
		Destroy(gameObject, 12.4f);
		Resources.UnloadUnusedAssets();
	}
	
	
	
	void OnCollisionEnter(Collision collision)
	{
		// The int overload of Random.Range(1,3) returns 1 or 2. A 2 pushes right and a 1 pushes
		// left, each about half the time, with an impulse of 0.3 to 0.5.
		if(collision.gameObject.tag == "Wall")
		{
			//"コイン落ちる"SE
			gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
			
			//コインが壁に当たった時の挙動
			if(Random.Range(1,3)%2 == 0){
				dir = Vector3.right;
			}else{
				dir = Vector3.left;
			}
			gameObject.GetComponent<Rigidbody>().AddForce(dir.normalized * Random.Range(0.3f, 0.5f) , ForceMode.Impulse);		
		}
	}
	
	/// <summary>
	/// The BoxCollider is switched off before Destroy because Destroy only takes effect at the end
	/// of the frame, so the coin cannot be counted again meanwhile.
	/// </summary>
	public void getMoney()
	{
		//コイン獲得時の演出
		//コインパーティクル発生
		generateParticle();
		
		//コインアイコンのスケール変更
		gcGame.changeIconScale("Coin");
		
		//"対消滅"SE
		gcGame.setOneShot("coin");
		
		//コインのカウントを無しにする
		GetComponent<BoxCollider>().enabled = false;

		//ポイントf_addMoney + f_coinRateにコイン獲得数を代入
		gcPP.setPPAddMoney();
		gcGame.getCoinSound();
		//自信の削除
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	
	void generateParticle()
	{
		// Spawns a copy of the manager's coin particle under goPanel2 at this coin's local
		// position; looping systems also get the two CFX components.
		GameObject goParticle = (GameObject)Instantiate(gcGame.goCoinParticle);
		MyMethod.setParrent(ref goParticle, ref gcGame.goPanel2,
		                    Vector3.one, gameObject.transform.localPosition, EnumSortName.Under.ToString());
		goParticle.SetActive(true);
		ParticleSystem psParticle = goParticle.GetComponent<ParticleSystem>();
		if (psParticle != null && psParticle.loop){
             psParticle.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
             psParticle.gameObject.AddComponent<CFX_AutoDestructShuriken>();
        }
		
	}
}
