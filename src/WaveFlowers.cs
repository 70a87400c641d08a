using System;
using UnityEngine;
using System.Collections;

public class WaveFlowers : MonoBehaviour
{
	public float amplitud = 1.0f; //Mas amplitud mas amplio y fuerte es el movimiento
	public float time = 1.0f;//Mas alto es el tiempo mas lento y quieto se muevem menos tiempo lo contrario.
	public float delay = 1.0f;//Tiempo de retaardo entre movimientos.
	
	public bool x = true;
	public bool y = false;
	public bool z = false;
	
	private Transform[] flowers;
	private float power;
	
	private float lastWaveTime;
	
	public void Start()
	{		
		//Hacemos un arrar (array) con todas las flores qu3 tenemos como hijas.
		flowers = gameObject.GetComponentsInChildren<Transform>();			
	}
	
	public void Wave()
	{
		if(Time.time - lastWaveTime > delay)
		{
			for (int i = 0; i < flowers.Length; i++) 
			{
				//Generamos un valor aleatorio para cada elemento del array.
				//Esto es para que no todos se muevan a la vez y con el mismo tiempo.
				power = UnityEngine.Random.Range(0.5f,2);
				
				if (x)
				{
					iTween.PunchRotation(flowers[i].gameObject,new Hashtable(){{"x",90 * amplitud},{"time",time * power}});//Estamos haciendo un rotación en el eje x con Itween
				}

				if (y)
				{
					iTween.PunchRotation(flowers[i].gameObject,new Hashtable(){{"y",90 * amplitud},{"time",time * power}});//Estamos haciendo un rotación en el eje y con Itween
				}

				if (z)
				{
					iTween.PunchRotation(flowers[i].gameObject,new Hashtable(){{"z",90 * amplitud},{"time",time * power}});//Estamos haciendo un rotación en el eje z con Itween
				}
				
			}
			
			lastWaveTime = Time.time;
			
			} //Del if if(Time.time - lastWaveTime > delay)
	}// Fin de function Wave
}
