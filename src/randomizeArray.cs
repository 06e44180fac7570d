/*
 * Shuffle helpers using the Fisher–Yates swap loop with Unity's Random.Range. The array and
 * ArrayList versions shuffle the passed collection in place and return that same object, while the
 * List versions shuffle a copy and leave the input untouched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class randomizeArray : MonoBehaviour
{
	/// <summary>
	/// Returns 0 to theLength-1, e.g. 4 gives {0,1,2,3}; TOAppear shuffles these as indices.
	/// </summary>
	public int[] creatAnSimpleIntArray(int theLength){
		int[] rightArray = new int[theLength];
		for (int i=0; i<theLength; i++) {
			rightArray[i] = i;
		}
		return rightArray;
	}

	public int[] shuffleInt(int[] oriArray){
		int[] array = oriArray;
		for (int i = array.Length - 1; i > 0; i--) {
			// The int overload of Random.Range excludes its maximum, so i + 1 lets an item stay in
			// place; lengths 0 and 1 skip the loop.
			int rnd = Random.Range(0, i + 1);
			int tempItem = array[i];
			array[i] = array[rnd];
			array[rnd] = tempItem;
		}
		return array;
	}

	public string[] shuffleStringArray(string[] oriArray){
		string[] array = oriArray;
		for (int i = array.Length - 1; i > 0; i--) {
			int rnd = Random.Range(0, i + 1);
			string tempItem = array[i];
			array[i] = array[rnd];
			array[rnd] = tempItem;
		}
		return array;
	}

	public ArrayList creatSimpleArrayListInt(int max){
		ArrayList theArr = new ArrayList ();
		for (int i=0; i<max; i++) {
			theArr.Add(i);
		}
		return theArr;
	}

	public ArrayList shuffleArrayList(ArrayList theArr){
		ArrayList array = theArr;
		for (int i = array.Count - 1; i > 0; i--) {
			int rnd = Random.Range(0, i + 1);
			// Each element is cast to int, so the list must hold boxed ints.
			int tempItem = (int)array[i];
			array[i] = array[rnd];
			array[rnd] = tempItem;
		}
		return array;
	}

	public List<int> shuffleListInt(List<int> theList){

		List<int> theNewList = new List<int> ();
		for (int i=0; i<theList.Count; i++) {
			theNewList.Add(theList[i]);
		}

		for (int i = theNewList.Count - 1; i > 0; i--) {
			int rnd = Random.Range(0, i + 1);
			int tempItem = theNewList[i];
			theNewList[i] = theNewList[rnd];
			theNewList[rnd] = tempItem;
		}
		
		return theNewList;
	}

	public List<string> shuffleListString(List<string> theList){

		List<string> theNewList = new List<string> ();
		for (int i=0; i<theList.Count; i++) {
			theNewList.Add(theList[i]);
		}
		
		for (int i = theNewList.Count - 1; i > 0; i--) {
			int rnd = Random.Range(0, i + 1);
			string tempItem = theNewList[i];
			theNewList[i] = theNewList[rnd];
			theNewList[rnd] = tempItem;
		}
		
		return theNewList;
	}
}
