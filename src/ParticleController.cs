/*
 * Switches named particle objects on and off through a key-to-object list set in the inspector.
 * activeVals records the keys this component switched on, so TurnOffParticles can switch off just
 * those, which Start does at launch.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleController : MonoBehaviour
{

public List<ParticleCall> particle = new List<ParticleCall>();
public List<string> activeVals = new List<string>();
	

void Start()
{
TurnOffParticles();
}
	

GameObject Get(string key)
{
return particle.Find(p => p.key == key).value;	
}				
	

public void SetActiveParticle(string key, bool state=true)
{
// While the vfx option is off, only "onCollectingParticle" may be switched on. Switching any
// particle off is always allowed.
if (Singleton<GlobalInformation>.instance.TheOptions.vfx==false && state && !key.Equals("onCollectingParticle"))	return;
		
GameObject go = Get(key);
// Acts only when the state really changes, so repeated calls add no duplicate keys to activeVals.
if (go!=null && go.activeSelf!=state)
{
go.SetActive(state);
			
if (state==true)
activeVals.Add(key);
else
activeVals.Remove(key);
}
}
	
	
public void TurnOffParticles()
{
// Works on a copy because each SetActiveParticle call removes its key from activeVals. With
// nothing recorded, as happens at Start, every entry in the list is switched off instead.
List<string> _activeVals = new List<string>(activeVals);
if (_activeVals.Count==0)
{
for (int i=0; i<particle.Count; ++i)
SetActiveParticle(particle[i].key, false);
}
for (int i=0; i<_activeVals.Count; ++i)		
SetActiveParticle(_activeVals[i], false);
}

}

[System.Serializable]
public class ParticleCall
{
    public string key;
    public GameObject value;
}
