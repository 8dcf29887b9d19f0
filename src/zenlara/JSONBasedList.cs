/*
 * Keeps a list of items filled from a JSON array and persisted in PlayerPrefs under the list's
 * name. ParseJSON builds one new element per array entry, then replaces the contents. Load parses
 * the stored string and calls ParseJSON. Save writes back the JSON last stored in joList, not the
 * current items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace zenlara {

	public abstract class JSonBasedList<_Type> : List<_Type>, IJsonBasedObjectList where _Type : IJsonBasedObject, new() {

		private string _name;

		public JSONObject joList;

		protected JSonBasedList (string name) {
			this._name = name;
		}
		public string Name(){
			return this._name;
		}
		public virtual bool ParseJSON (JSONObject json){
			
			if ( json!=null ){
				try {
					// A wrapper object keyed by the name is unwrapped; otherwise the given JSON
					// itself is treated as the array.
					if ( json.HasField(this._name) ){
						joList = json.GetField (this._name);
					}else{
						joList = json;
					}
					
					if ( joList!=null && joList.IsArray ){
						// Old items are replaced only once every item has parsed, so a failed parse
						// keeps the previous contents.
						List<_Type> items = new List<_Type>();
						_Type tmp;
						for ( int i=0;i<joList.Count;i++ ){
							tmp = new _Type(); 
							tmp.ParseJSON( joList[i] );
							items.Add( tmp );
						}
						this.Clear();
						this.AddRange( items );
						return true;
					}
					
				}catch(Exception ex){
					Debug.Log(_name + ":"+ex.ToString() );
				}	
			}
			return false;
		}

		public void Load () {
			// The null default means a missing key skips loading.
			if(PlayerPrefs.GetString(this._name,null)!=null){
				JSONObject joList = JSONObject.Create( PlayerPrefs.GetString(this._name,null), -2, false, false);
				if ( joList!=null ){
					this.joList = joList;
					this.ParseJSON (joList);
				}
			}
		}
		public void Save () {
			if ( this.joList!=null )
				PlayerPrefs.SetString(this._name,this.joList.ToString());;
		}
		public override string ToString(){
			string s = this._name + "\n\n";
			foreach ( _Type o in this ){
				// Past 2000 characters, a marker is appended and the remaining items are skipped.
				if ( s.Length>2000){
					s += "\n  ～～ 省略 ～～  \n";
					break;
				}
				s += o.ToString();
			}
			return s;
		}
	}

}
