using UnityEngine;
using System.Collections;

public class Zamok : MonoBehaviour {

	public string action = "Action"	;
	public string argument;
	public GameObject banali; //Меч
	public float distance = 3;
	
	private bool isOpen;
	private GameObject flecha;
	private GameObject actionObject;
	private Transform _transform;
	private AudioClip keyClip;
	
	public void Awake()
	{
		_transform = transform;
		gameObject.AddComponent(typeof(AudioSource));
		
	}
	
	public void Start()
	{
		banali.active = false;
			
		actionObject = GameObject.Find("ActionManager");
		
		flecha = Instantiate(Resources.Load("Flecha"), 
		_transform.position + new Vector3(0,2,0),
		Quaternion.identity) as GameObject;
		
		flecha.SetActiveRecursively(false);

		keyClip = Resources.Load("Sounds/key") as AudioClip;
		
		InvokeRepeating("GetDistance", 3 , 1);
	}
	
	public void Update()
	{
		if (Input.GetKeyDown("y") && Vector3.Distance(PlayerMovementMotor._transform.position, _transform.position) <= distance) //При нажатии на y включает анимацию
			StartCoroutine(Action());
		if(Mathf.Abs(GlobalVars.isSound - 1) != 0 && audio.volume == 0)//При условии переключаем звук для Аудио_Сорса, если он отключен, то включаем и звук доступен
				audio.volume = 1;
			else if(Mathf.Abs(GlobalVars.isSound - 1) == 0 && audio.volume == 1)
				audio.volume = 0;
	}	
	
	
//User Inputs ------------------------
	public void GetDistance()//Если игрок в пределах достпуности 
	{
		if(Vector3.Distance(
		PlayerMovementMotor._transform.position, 
		_transform.position)
		>  distance) //Если за пределами diatansed отключаем стрелку.
		{
			flecha.SetActiveRecursively(false);		
		}
		else
		{
				if (!flecha.active) //Если неактивно то делаем,ак вкл.стрелка рядом с мечом
					flecha.SetActiveRecursively(true);	
				
				if(GlobalVars.helpManager){ //Если подключен Хелп Менеджер то начинаем показывать текст подсказок
					if(!GlobalVars.banali1)//Если меч уже подымали, то отображаем текст для щита
						GlobalVars.helpManager.SendMessage("ShowText", new Vector2(1,5));
					else
						GlobalVars.helpManager.SendMessage("ShowText", new Vector2(5,5));
				}
		}							
		
	}
	
	public IEnumerator Action() //При использовании меча начало
	{
		if(!GlobalVars.banali1 || isOpen)//Если уже меч был взят или замок уже открыт, то отмена выполнения.
			yield break;
		isOpen = true;
				
		if (flecha) //При использовани стрелка исчезает
		{
			CancelInvoke ();
			Destroy (flecha);
		}
		
		banali.active = true;//Рисуем меч который игрок будет держать
		
		gameObject.tag = string.Empty;//Удаляем тег с действием	
		iTween.MoveAdd(banali, Vector3.right * -0.7f,1);
		
		yield return new WaitForSeconds(1);
		
		iTween.RotateAdd(banali, new Vector3(90,0,0),1);
		
		audio.clip = keyClip; //Метод для подбора ключа и проигрывания звука доставания ключа из сундука
		audio.Play();
		yield return new WaitForSeconds(0.5f);
		
		if (actionObject)
		{
			if(argument != null && argument != string.Empty )
				actionObject.SendMessage(action, argument);
			else
				actionObject.SendMessage(action);
		}
		
		GlobalVars.banali1 = false; 
	}
}
