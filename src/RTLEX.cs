/*
 * Static helpers that reorder strings mixing Arabic and Latin text for right-to-left display.
 * GetText lifts Latin runs out before RTL.GetText converts the rest, then puts them back. htmlTest
 * rearranges the words and links of a few fixed sentence patterns by position, and ProgressTest
 * moves a "N COST" piece within a string.
 */
using System;
using RTLService;
using UnityEngine;
using System.Text.RegularExpressions;

public class RTLEX:MonoBehaviour
{
	public static string GetText(string input, RTL.NumberFormat numberFormat = RTL.NumberFormat.ASCII, bool isLtrText = false, int wordWrapBias = 0, bool fullenglish = true)
	{
		// Starts as one space, so every result begins with a leading space.
		string result=" ";
		MatchCollection world_list;
		// Space is in the class, so a run takes in the spaces around it; in "ب abc د" the run is "
		// abc ".
		Regex regWord=new Regex(@"([a-zA-Z ?.,!&<>/':0-9]+)");
		Regex regMark=new Regex(@"ttt");
		
		world_list=regWord.Matches(input);
		input =regWord.Replace(input,"ttt");
		input = RTL.GetText(input, numberFormat, isLtrText, wordWrapBias);
		string[] words = regMark.Split (input);
		for(int i=0;i<words.Length;i++) {
			result +=words[i];
			if(i!=words.Length-1){
				// Runs go back from last to first: with runs A and B, the first gap gets B and the
				// second A.
				result+=world_list[world_list.Count-1-i].Value;
			}
		}
		return result;
	}
	public static string htmlTest(string input,RTL.NumberFormat numberFormat = RTL.NumberFormat.ASCII,bool isLtrText = false,int wordWrapBias = 0,bool fullenglish=true)
	{
		string text=input;
		try
		{
			// Lazy match from "<a" to the first "</u></a>", so each link with its inner tags
			// counts as one match.
			Regex regLink=new Regex(@"<a(?<=<a).*?(?=</u></a>)</u></a>");
			MatchCollection links=regLink.Matches(input);
			if(links.Count>0)
			{
				Regex regWord=new Regex(@"RoT");
				string[] wordNew=input.Split(' ');
				if(wordNew[0]=="ب"){
					input=regLink.Replace(input," RoT ");
					input=string.Empty;
					// This needs at least two links and eight words; fewer throws, and the catch
					// returns the text as it came.
					input=links[1].Value+" "+wordNew[6]+" "+wordNew[7]+" "+links[0].Value+" "+wordNew[0]+" "+wordNew[1]+" "+wordNew[2];
				}else if(wordNew[0]=="!"){
					input=regLink.Replace(input," RoT ");
					if(wordNew[1]=="10"){
						input=string.Empty;
						input=wordNew[12]+" "+wordNew[13]+" "+links[1].Value+" "+wordNew[9]+" "+links[0].Value+" "+wordNew[6]+" "+wordNew[5]+" "+wordNew[2]+" "+wordNew[3]+" "+wordNew[4]+" "+wordNew[0]+wordNew[1];
					}else if(wordNew[1]=="نجوم"){
						input=string.Empty;
						input=wordNew[13]+" "+wordNew[14]+" "+links[1].Value+" "+wordNew[10]+" "+links[0].Value+" "+wordNew[6]+" "+wordNew[5]+" "+wordNew[1]+" "+wordNew[2]+" "+wordNew[3]+" "+wordNew[4]+wordNew[0];
					}
				}else if(wordNew[2]=="سيظهر"){
					// Strips the bracketed tag, any leftover brackets and colons from this
					// pattern.
					input=input.Replace("[النظام]",string.Empty);
					input=input.Replace("[",string.Empty);
					input=input.Replace("]",string.Empty);
					input=input.Replace(":",string.Empty);
				}
			}else
			{
				string[] wordNew=input.Split(' ');
				// A single-word input is returned as it is.
				if(wordNew.Length>1&&wordNew[1]=="قد")
				{
					input=string.Empty;
					// Words from index 8 come first, then words 0 to 7, each followed by a space;
					// ten words w0 to w9 give "w8 w9 w0 … w7 ".
					for(int i=8;i<wordNew.Length;i++)
					{
						input=input+wordNew[i]+" ";
					}
					for(int i=0;i<8;i++)
					{
						input=input+wordNew[i]+" ";
					}
				}
			}
		}
		catch(Exception)
		{
			Debug.LogError("RTL文字错误");
			input=text;
		}
		return input;
	}
	public static string ProgressTest(string oldstring)
	{
		string newstring=oldstring;
		MatchCollection costMatches;
		Regex regCost=new Regex(@"[0-9]+ COST");
		costMatches=regCost.Matches(oldstring);
		if(costMatches.Count==1)
		{
			// Needs exactly one match; "abc 5 COST def" becomes " def COSTabc 5".
			newstring=oldstring.Substring(costMatches[0].Index+costMatches[0].Length)+costMatches[0].Value.Substring(costMatches[0].Value.Length-5)+oldstring.Substring(0,costMatches[0].Index)+costMatches[0].Value.Substring(0,costMatches[0].Value.Length-5);
		}else{
			DebugLog.Log("匹配失败");

		}
		return newstring;
	}
}
