using UnityEngine;

public class FruitAns  {
	public int ansid,winmul;
	public int[] ans=new int[9];
	public FruitAns () {
	}
	private void initdata() {
		int i=0;
		for(i=0; i < 9; i++) {
			ans[i]=0;
		}
	}

}
