// Stands in for the Scaleform plug-in's Value: a Flash value (number, object with members or
// array) that the game fills and the HUD movie reads.
using System.Collections.Generic;

namespace Scaleform {
	public class Value {
		public enum ValueType { VT_Array }

		public double number;
		private List<Value> elements = new List<Value>();
		private Dictionary<string, object> members = new Dictionary<string, object>();

		public Value() {
		}

		public Value(double _number, long _movieId) {
			number = _number;
		}

		/// <summary>
		/// Every value here can hold members and elements alike, so the type is not kept.
		/// </summary>
		public void SetValueType(ValueType _type) {
		}

		public void SetMember(string _name, object _value) {
			members[_name] = _value;
		}

		public object GetMember(string _name) {
			object value;
			members.TryGetValue(_name, out value);
			return value;
		}

		/// <summary>
		/// Setting past the end grows the array; the gap holds null.
		/// </summary>
		public void SetElement(uint _index, Value _value) {
			while(elements.Count <= _index) elements.Add(null);
			elements[(int)_index] = _value;
		}

		public Value GetElement(uint _index) {
			return elements[(int)_index];
		}

		public void SetArraySize(uint _size) {
			while(elements.Count < _size) elements.Add(null);
			if(elements.Count > _size) elements.RemoveRange((int)_size, elements.Count - (int)_size);
		}

		public uint GetArraySize() {
			return (uint)elements.Count;
		}

		public void ClearElements() {
			elements.Clear();
		}
	}
}
