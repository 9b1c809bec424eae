/*
 * Drives two number labels through parameterless methods that each write one fixed value, so a
 * caller that invokes methods by name picks the number by picking the method. Awake writes the two
 * starting strings. The Galvovex methods then write 30 down to 1 into the first label, and the
 * Peepee methods write 30 down to 0 into the second.
 */
using UnityEngine;

public class TutorialSeedLabel : MonoBehaviour {

	private UILabel Seed;
	private UILabel Seed2;
	public GameObject target;
	public string firstNumber1;
	
	public GameObject target2;
	public string firstNumber2;
	
	
	void Awake() {
		
		// A missing target falls back to this object, and a missing UILabel there makes the text
		// assignment below throw.
		if (target == null) {
			target = gameObject;
		}
		
		
		this.Seed = target.GetComponent<UILabel>();
		
		Seed.text = firstNumber1;
		
		
		// If both targets are left empty, both fields point at the same label and firstNumber2
		// overwrites firstNumber1. With "30" and "29" that label shows "29".
		if (target2 == null) {
			target2 = gameObject;
		}
		
		
		this.Seed2 = target2.GetComponent<UILabel>();
		
		Seed2.text = firstNumber2;
	}
	
	/// <summary>
	/// Galvovex methods touch only the first label, and this set has no zero method.
	/// </summary>
	void GalvovexShow30(){
		Seed.text = "30";
	}
	void GalvovexShow29(){
		Seed.text = "29";
	}
	void GalvovexShow28(){
		Seed.text = "28";
	}
	void GalvovexShow27(){
		Seed.text = "27";
	}
	void GalvovexShow26(){
		Seed.text = "26";
	}
	void GalvovexShow25(){
		Seed.text = "25";
	}
	void GalvovexShow24(){
		Seed.text = "24";
	}
	void GalvovexShow23(){
		Seed.text = "23";
	}
	void GalvovexShow22(){
		Seed.text = "22";
	}
	void GalvovexShow21(){
		Seed.text = "21";
	}
	void GalvovexShow20(){
		Seed.text = "20";
	}
	void GalvovexShow19(){
		Seed.text = "19";
	}
	void GalvovexShow18(){
		Seed.text = "18";
	}
	void GalvovexShow17(){
		Seed.text = "17";
	}
	void GalvovexShow16(){
		Seed.text = "16";
	}
	void GalvovexShow15(){
		Seed.text = "15";
	}
	void GalvovexShow14(){
		Seed.text = "14";
	}
	void GalvovexShow13(){
		Seed.text = "13";
	}
	void GalvovexShow12(){
		Seed.text = "12";
	}
	void GalvovexShow11(){
		Seed.text = "11";
	}
	
	void GalvovexShow10(){
		Seed.text = "10";
	}
	
	void GalvovexShow9(){
		Seed.text = "9";
	}
	
	void GalvovexShow8(){
		Seed.text = "8";
	}
	
	void GalvovexShow7(){
		Seed.text = "7";
	}
	void GalvovexShow6(){
		Seed.text = "6";
	}
	void GalvovexShow5(){
		Seed.text = "5";
	}
	void GalvovexShow4(){
		Seed.text = "4";
	}
	void GalvovexShow3(){
		Seed.text = "3";
	}
	void GalvovexShow2(){
		Seed.text = "2";
	}
	void GalvovexShow1(){
		Seed.text = "1";
	}
	
	//peepee
	void PeepeeShow30(){
		// Peepee methods touch only the second label, which is also the first label when both
		// targets fell back to this object.
		Seed2.text = "30";
	}
	void PeepeeShow29(){
		Seed2.text = "29";
	}
	void PeepeeShow28(){
		Seed2.text = "28";
	}
	void PeepeeShow27(){
		Seed2.text = "27";
	}
	void PeepeeShow26(){
		Seed2.text = "26";
	}
	void PeepeeShow25(){
		Seed2.text = "25";
	}
	void PeepeeShow24(){
		Seed2.text = "24";
	}
	void PeepeeShow23(){
		Seed2.text = "23";
	}
	void PeepeeShow22(){
		Seed2.text = "22";
	}
	void PeepeeShow21(){
		Seed2.text = "21";
	}
	void PeepeeShow20(){
		Seed2.text = "20";
	}
	void PeepeeShow19(){
		Seed2.text = "19";
	}
	void PeepeeShow18(){
		Seed2.text = "18";
	}
	void PeepeeShow17(){
		Seed2.text = "17";
	}
	void PeepeeShow16(){
		Seed2.text = "16";
	}
	void PeepeeShow15(){
		Seed2.text = "15";
	}
	void PeepeeShow14(){
		Seed2.text = "14";
	}
	void PeepeeShow13(){
		Seed2.text = "13";
	}
	void PeepeeShow12(){
		Seed2.text = "12";
	}
	void PeepeeShow11(){
		Seed2.text = "11";
	}
	
	void PeepeeShow10(){
		Seed2.text = "10";
	}
	
	void PeepeeShow9(){
		Seed2.text = "9";
	}
	
	void PeepeeShow8(){
		Seed2.text = "8";
	}
	
	void PeepeeShow7(){
		Seed2.text = "7";
	}
	void PeepeeShow6(){
		Seed2.text = "6";
	}
	void PeepeeShow5(){
		Seed2.text = "5";
	}
	void PeepeeShow4(){
		Seed2.text = "4";
	}
	void PeepeeShow3(){
		Seed2.text = "3";
	}
	void PeepeeShow2(){
		Seed2.text = "2";
	}
	void PeepeeShow1(){
		Seed2.text = "1";
	}
	/// <summary>
	/// Only the second label can be set to 0.
	/// </summary>
	void PeepeeShow0(){
		Seed2.text = "0";
	}
}
