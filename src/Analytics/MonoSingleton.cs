using UnityEngine;



namespace Analytics {
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour   {

		static private T s_Instance = null;
		static private bool s_IsDestroyed = false;	// is somebody call OnDestroy

		public MonoSingleton() {	
		}

		
		static public T Instance {
			get {
				
				if( s_IsDestroyed )			return null;	// if object was been destroyed, return null pointer
				
				if( s_Instance == null ) {	// if don`t have to instances
					
					s_Instance = FindObjectOfType( typeof(T) )as T;	// find it
					
					if( s_Instance == null ) {	// if object not been find
						
						GameObject go = new GameObject( typeof(T).Name );	// create gameObject for handle this compoment
						DontDestroyOnLoad( go );	// add to DontDestroyOnLoad list
						
						s_Instance = go.AddComponent( typeof(T) )as T;		// add copmponent
					}
				}

				return s_Instance;
			}
		}

		protected virtual void OnDestroy() {	// somebody will exucute this

			
			if( s_Instance ) {					// release the compoment
				Destroy( s_Instance );		
			}
			
			s_Instance = null;					// release pointer
			s_IsDestroyed = true;				// already removed
			
		}



	}


}
