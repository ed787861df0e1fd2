/*
 * Makes the main camera follow the player smoothly, with an optional horizontal offset and shake,
 * and clamps it to the level bounds, or holds it at MovePos while MoveCamera is set. Start works
 * out the bounds once: fly levels use four "Limit" colliders, and other levels use the sky
 * sprite's width and endmap. FixedUpdate applies follow, then shake, then clamp, in that order.
 * ShakeCamera starts a shake that StopShake ends through Invoke.
 */
using UnityEngine;
public class MainCamera : MonoBehaviour {
	Transform player;
	SpriteRenderer spriteBounds;
	float leftBound;
	public float SmoothTimeX;
	public float SmoothTimeY;
	Vector2 velocity;
	public Transform endmap;
	public float horzExtent ;
	public bool LeftCamera;
	public int currentCoins;
	public bool MoveCamera;
	public Vector2 MovePos=Vector2.zero;
	float MinX;
	float MaxX;
	float Top;
	float Bottom;
	public bool IsFly;
	float FixPositonY;

	Vector3 CameraPosition;

	public bool IsShake;
	float ShakeTime=0.3f;
	float Shake=0.05f;
	bool ShakeRuning;

	void Start () {
		player = GameObject.Find("Player").transform;
		float cameraHalfHeight = Camera.main.orthographicSize;
		// This is half the visible width, found as half the height times the aspect: size 5 at
		// 1920×1080 gives 5 × 1920 / 1080 ≈ 8.89.
		horzExtent = cameraHalfHeight * Screen.width/Screen.height;
		if(IsFly){
			GameObject limits = GameObject.Find("Limit Map");
			Transform lright = limits.transform.FindChild("Limit Right");
			Transform lleft = limits.transform.FindChild("Limit Left");
			Transform ltop = limits.transform.FindChild("Limit Top");
			Transform lbottom = limits.transform.FindChild("Limit Bottom");
			// Each limit is pulled in by half the view plus half the collider, so the view edge
			// stops at the collider's edge.
			MinX=lright.transform.position.x+horzExtent+lright.GetComponent<BoxCollider2D>().size.x/2;
			MaxX=lleft.transform.position.x-horzExtent-lleft.GetComponent<BoxCollider2D>().size.x/2;
			Top=ltop.transform.position.y-cameraHalfHeight-ltop.GetComponent<BoxCollider2D>().size.y/2;
			Bottom=lbottom.transform.position.y+cameraHalfHeight+lbottom.GetComponent<BoxCollider2D>().size.y/2;
			FixPositonY=2f;
		}else{
			spriteBounds = GameObject.Find("sky").GetComponentInChildren<SpriteRenderer>();
			// leftBound lines the view edge up with the sky's left edge, and MinX allows 7 more
			// units to the left.
			leftBound = horzExtent - spriteBounds.sprite.bounds.size.x / 2;
			MinX=leftBound-7;
			MaxX=endmap.position.x - horzExtent;
			Bottom=0;
			Top=1.9f;
		}
		currentCoins = Library.GetCoins();
	}
	void FixedUpdate () {
		if(!MoveCamera){
			if(player!=null){
				//设置摄像机跟随玩家
				float FixPositon=0;

				if(LeftCamera){
					// The target is shifted right by horzExtent minus the player's sprite width,
					// which keeps the player near the left side of the view.
					FixPositon=horzExtent-player.GetComponent<SpriteRenderer>().bounds.size.x;
				}
				float posx = Mathf.SmoothDamp (transform.position.x, player.position.x+FixPositon, ref velocity.x, SmoothTimeX);
				
				float posy = Mathf.SmoothDamp (transform.position.y, player.position.y+FixPositonY, ref velocity.y, SmoothTimeY);

				transform.position = new Vector3(posx, posy, -10f);	
							 
			}

			// The base position is taken before shaking, and the random offset stays within a
			// sphere of radius Shake.
			CameraPosition=transform.localPosition;
			if(IsShake){
				if(!ShakeRuning){
					ShakeRuning=true;
					// ShakeRuning makes Invoke fire once per shake; StopShake clears both flags.
					Invoke("StopShake",ShakeTime);
				}
				Vector3 ran = Random.insideUnitSphere*Shake;
				transform.localPosition = CameraPosition+ran;
			}

			//限制摄像机不能超出Bounds
			Vector3 Position=transform.position;
			
			// Clamping z between -10 and -10 pins it at -10.
			transform.position = new Vector3(Mathf.Clamp (Position.x,MinX,MaxX),
			                                             Mathf.Clamp (Position.y,Bottom,Top),
			                                             Mathf.Clamp (Position.z,-10,-10));
		}else{
			//禁用摄像机移动到指定位置
			transform.position=new Vector3(MovePos.x,MovePos.y,-10);
		}
		

	}

	void StopShake(){
		ShakeRuning=IsShake=false;
	}

	public void ShakeCamera(float Shake,float shakeTime){
		ShakeTime=shakeTime;
		// The parameter shadows the field, so this. is needed.
		this.Shake=Shake;
		IsShake=true;
	}
}
