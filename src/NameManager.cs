using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static class NameManager {
	private static string [] baseNames;
	
	// codes to use in epic eSports mode
	private static string [] xxDecorators = new string [] {
		"xXx", "Xx", "xX", "x", "X"
	};
	
	private static string [] ooDecorators = new string [] {
		"oOo", "Oo", "oO", "o", "O"
	};
	
	// array used to prevent name being reused within 5 selections
	private static Queue<string> lastUsedNames = new Queue<string>();
	
	// init needed for name reading functionality
	public static void Init() {
		// Splitting on '\n' alone keeps any '\r' and gives an empty final entry after a trailing
		// newline.
		baseNames = (Resources.Load("Common/Text/names") as TextAsset).text.Split(new char[] {'\n'});
	}
	
	public static string [] GetRandomNames (int count){
		string [] names = new string [count];
		for(int i = 0; i < count; ++i) {
			names[i] = GetRandomName();
		}
		
		return names;
	}
	
	/// <summary>
	/// Stops retrying once the queue is as large as the name list, so a list of five names or fewer
	/// can't loop forever.
	/// </summary>
	public static string GetRandomName() {
		string name;
		
		do {
			name = baseNames.GetRandom();
		} while (lastUsedNames.Contains(name) && lastUsedNames.Count < baseNames.Length);
		
		lastUsedNames.Enqueue(name);
		// The queue holds at most 5 recent names.
		if(lastUsedNames.Count > 5) lastUsedNames.Dequeue(); // if we have too many in queue, remove the earliest one, which might now be repeatable
		
		return DecorateName(name);
	}
	
	public static string DecorateName(string name){
		StringBuilder newName = new StringBuilder();
		
		// most complex - L33T mode
		if(Random.Range(0, 10) == 0) {
			char[] chars = name.ToCharArray();
			for(int i = 0; i < chars.Length; ++ i) {
				if(Random.Range(0, 2) == 0){
					newName.Append(System.Char.ToUpper(chars[i]));
				}else {
					newName.Append(chars[i]);
				}
			}
			
		// first or last char are upper case
		}else if(Random.Range(0, 3) == 0){
			newName.Append(name);
			
			if(Random.Range(0, 2) == 0){
				// Throws on an empty name, because the builder has no character 0.
				newName[0] = System.Char.ToUpper(newName[0]); // capitalize first char
			}else {
				newName[newName.Length - 1] = System.Char.ToUpper(newName[newName.Length - 1]); // capitalize last char
			}
		}else {
			newName.Append(name);
		}
		
		// append year at end
		if(Random.Range(0, 8) == 0) newName.Append(Random.Range(1, 2014));
		
		// throw on effects at ends
		if(Random.Range(0, 10) == 0) {
			string wrapper;
			
			// Of the wrapped names, 1 in 4 uses an "o" decorator and the rest use "x", placed on
			// both ends.
			if(Random.Range(0, 4) == 0){
				wrapper = ooDecorators.GetRandom();
			}else {
				wrapper = xxDecorators.GetRandom();
			}
			
			newName.Insert(0, wrapper).Append(wrapper);
		}
		
		return newName.ToString();
	}
}
