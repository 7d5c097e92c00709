/*
 * Array helpers in a functional-list style: slicing from either end, insertion and removal by
 * position, delegate-driven map, filter, reduce and search, sorting, union, reflection over an
 * object's public members, and integer ranges. Most operations allocate and return a new array.
 * Each ref overload stores that new array back into the caller's variable, so the original array
 * object keeps its contents. The exceptions are Sort(ref), which reorders in place, and Shuffle,
 * which permutes and returns its own argument. Element equality goes through
 * EqualityComparer<T>.Default or the Array and List IndexOf methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ru.evrevex.utils {
	public class U {
		
		////Remove items
		///[H T]
		public static void Rest<T>( ref T[] array, int count ) {
			// Rest drops the first count items; this form replaces the caller's variable with the
			// shorter copy.
			array = Rest(array, count);
		}
		
		public static void Swap<T> ( ref T lhs, ref T rhs ) {
			T temp = lhs;
        	lhs = rhs;
        	rhs = temp;
		}
		
		///[H T]
		public static T[] Rest<T>( T[] array, int count ) {
			// Clamping means a count larger than the array gives an empty result instead of a
			// negative size; a negative count throws from Array.Copy.
			count = Math.Min( array.Length, count );
			
			var result = new T[ array.Length - count ];
			Array.Copy( array, count, result, 0, result.Length );
			return result;
		}
		
		///[H T] 
		public static void Rest<T>( ref T[] array ) {
			Rest(ref array, 1);
		}
		
		///[H T]
		public static T[] Rest<T>( T[] array ) {
			return Rest(array, 1);
		}
		
		///[H T] 
		public static T[] Initial<T>( T[] array, int count ) {
			// Keeps all but the last count items, copying from the front; length 5 and count 2
			// keep items 0 to 2.
			count = Math.Min( array.Length, count ); 
			
			var result = new T[ array.Length - count ];
			Array.Copy( array, 0, result, 0, result.Length );
			return result;
		}
		
		///[H T] 
		public static void Initial<T>( ref T[] array, int count ) {
			array = Initial(array, count);
		}
		
		///[H T]
		public static T[] Initial<T>( T[] array ) {
			return Initial(array, 1);
		}
		
		///[H T] 
		public static void Initial<T>( ref T[] array ) {
			array = Initial(array, 1);
		}
		
		////Convert
		///[H T] 
		public static string[] ToStringArray( Array array ) {
			var result = new string[array.Length];
			
			for (int i = 0; i < result.Length; i++) {
				// GetValue boxes each element, and a null element makes ToString throw.
				result[i] = array.GetValue ( i ).ToString();
			}
			
			return result;
		}
		
		///[H T] 
		public static void Out( Array array ) {
			System.Console.WriteLine( ToString(array) );
		}
		
		///[H T] 
		public static string ToString( Array array ) {
			// Each value gets a trailing tab and the count is appended in parentheses; [1,2] gives
			// "1\t2\t(2)".
			string result = string.Empty;
			foreach( var value in ToStringArray(array) ) {	
				result += value + "\t";
			}
			
			return result + "(" + array.Length + ")";
		}
		
		
		////Enumerators
		///[J T] 
		public static T[] Map<T>( T[] array, DArrayItemOut<T> mapDelegate ) {
			
			T[] result = new T[ array.Length ]; 
			
			for( int i = 0; i < result.Length; i++ ) {
				// DynamicInvoke runs through reflection, so exceptions from the delegate arrive
				// wrapped in TargetInvocationException, and the result must be castable to T.
				result[ i ] = (T) mapDelegate.DynamicInvoke( array[i] );
			}
			
			return result;
		}
		
		///[J T] 
		public static void Map<T>( ref T[] array, DArrayItemOut<T> mapDelegate ) {
			array = Map(array, mapDelegate);
		}
		
		///[J T] 
		public static void Each<T>( T[] array, DArrayItem<T> eachDelegate ) {
						
			for( int i = 0; i < array.Length; i++ ) {
				eachDelegate( array[i] );
			}
		}
		
		///[J T]
		public static object Reduce<T>( T[] array, DReduceItem<T> reduceDelegate ) {
			
			// The accumulator starts as null and the delegate receives it with each item and its
			// index, so the first call must handle null; an empty array returns null.
			object result = null;
			
			for( int i = 0; i < array.Length; i++ ) {
				result = reduceDelegate( result, array[i], i );
			}
			
			return result;
		}
		
		///[J T]
		public static T Find<T>( T[] array, DFindItem<T> findDelegate ) {
			
			for( int i = 0; i < array.Length; i++ ) {
				
				if ( findDelegate( array[i] ) ){
					return array[i];
				}
			}
			
			// No match returns default(T), which cannot be told apart from a matching default
			// value.
			return default(T);
		}
		
		///[J T]
		public static T[] Filter<T>( T[] array, DFindItem<T> findDelegate ) {
			
			List<T> temp = new List<T>();
			
			for( int i = 0; i < array.Length; i++ ) {
				
				if ( findDelegate( array[i] ) ){
					temp.Add(array[i]);
				}
			}
			
			return temp.ToArray();
		}
		
		///[J T]
		public static void Filter<T>( ref T[] array, DFindItem<T> findDelegate ) {
			array = Filter (array, findDelegate);
		}
		
		///[J T]
		public static T[] Without<T>( T[] array, T item ) {

			// Every occurrence equal to item is removed, not just the first.
			return Filter(array, 
				delegate( T i ) {
					if ( EqualityComparer<T>.Default.Equals(i, item) ){
						return false;
					}
	                
					return true;
	        });
		}
		
		///[J T]
		public static void Without<T>( ref T[] array, T item ) {
			array = Without(array, item);
		}
		
		///[J T]
		public static T[] Without<T>( T[] array, T[] items ) {

			// Each element is checked against all of items, so the cost is the array length times
			// the items length.
			return Filter(array, 
				delegate( T i ) {
	                foreach( var item in items ) {
						if ( EqualityComparer<T>.Default.Equals(i, item) ){
						    return false;
						}
	                }
					return true;
	        });
		}
		
		///[J T]
		public static void Without<T>( ref T[] array, T[] items ) {
			array = Without(array, items);
		}
		
		///[J T]
		public static T[] Reject<T>( T[] array, DFindItem<T> findDelegate ) {
			
			List<T> temp = new List<T>();
			
			for( int i = 0; i < array.Length; i++ ) {
				
				// The opposite of Filter: keeps the items the predicate rejects.
				if ( !findDelegate( array[i] ) ){
					temp.Add(array[i]);
				}
			}
			
			return temp.ToArray();
		}
		
		///[J T]
		public static void Reject<T>( ref T[] array, DFindItem<T> findDelegate ) {
			array = Reject(array, findDelegate);
		}
		
		///[J T]
		public static bool All<T>( T[] array, DFindItem<T> findDelegate ) {
						
			// On an empty array All returns true, while Any returns false.
			for( int i = 0; i < array.Length; i++ ) {
				
				if ( !findDelegate( array[i] ) ){
					return false;
				}
			}
			
			return true;
		}
		
		///[J T] 
		public static bool Any<T>( T[] array, DFindItem<T> findDelegate ) {
						
			for( int i = 0; i < array.Length; i++ ) {
				
				if ( findDelegate( array[i] ) ){
					return true;
				}
			}
			
			return false;
		}
		
		///[J T]
		public static bool Include<T>( T[] array, T value ) {		
			
			for( int i = 0; i < array.Length; i++ ) {
				
				if ( EqualityComparer<T>.Default.Equals(array[i], value) ){
					return true;
				}
			}
			
			return false;
		}
		
		///[J T]
		public static object[] Pluck<T>( T[] array, string propertyName ) {
			
			var result = new object[ array.Length ];
			
			for( int i = 0; i < array.Length; i++ ) {
				
				// The property is looked up on each element's runtime type; a missing property
				// makes GetProperty return null so the call throws, and a null element throws as
				// well.
				result[i] = array[i].GetType().GetProperty(propertyName).GetValue(array[i], null);
			}
			
			return result;
		}
		
		///[J T]
		public static T Max<T>( T[] array, DCompareItem<T> compareDelegate ) {
						
			// An empty array gives default(T); ties keep the earlier item because replacement
			// needs a strictly negative comparison.
			if ( array.Length == 0 ){
				return default(T);
			}
			
			var maxItem = array[0];
			
			for( int i = 1; i < array.Length; i++ ) {
				
				// The current pick is replaced whenever the delegate returns < 0 for (current,
				// next), so with Sort's ascending delegate the largest is kept.
				if ( compareDelegate(maxItem, array[i]) < 0 ){
					maxItem = array[i];
				}
			}
			
			return maxItem;
		}
		
		///[J T]
		public static T Min<T>( T[] array, DCompareItem<T> compareDelegate ) {
						
			if ( array.Length == 0 ){
				return default(T);
			}
			
			var minItem = array[0];
			
			for( int i = 1; i < array.Length; i++ ) {
				
				// Here the pick is replaced on > 0, the opposite sign to Max.
				if ( compareDelegate(minItem, array[i]) > 0 ){
					minItem = array[i];
				}
			}
			
			return minItem;
		}
		
		///[J T]
		public static T[] Sort<T> ( T[] array, DCompareItem<T> compareDelegate ) {
			// Bubble sort on a copy, so the input is untouched. Passes repeat until one makes no
			// swap, which is quadratic in the worst case. Equal items are never swapped, so the
			// order of equals is kept.
			bool swapped = true;
			T[] temp = Copy(array, 0, array.Length);
			
			while(swapped){
				swapped = false;
				for(int i = 0; i < temp.Length - 1; i++){
					if ( compareDelegate(temp[i], temp[i + 1]) > 0 ) {
						Swap(ref temp[i], ref temp[i + 1]);
						swapped = true;
					}
				}
			}
			
			return temp;
		}
		
		///[J T]
		public static void Sort<T> ( ref T[] array, DCompareItem<T> compareDelegate ) {
			// Same bubble sort, but swapping inside the caller's array, so every other reference
			// to that array sees the new order.
			bool swapped = true;

			while( swapped ){
				swapped = false;
				for(int i = 0; i < array.Length - 1; i++){
					if ( compareDelegate(array[i], array[i + 1]) > 0) {
						var temp = array[i];
						array[i] = array[i + 1];
						array[i + 1] = temp;
						swapped = true;
					}
				}
			}
		}
		
		///[J T]
		public static T[] Shuffle<T> ( T[] array ) {
			
            // Fisher–Yates: position i swaps with a random index in [i, Length), so each
            // permutation is equally likely as far as the generator allows.
            var rng = new System.Random();

			for( int i = 0; i < array.Length; i++ ) {
                var randomIndex = rng.Next(i, array.Length);
                var temp = array[i]; array[i] = array[randomIndex]; array[randomIndex] = temp;
			}
            
			return array;
		}
		
		///[J T]
		public static int IndexOf<T>( T[] array, T item ) {
			return Array.IndexOf(array, item);
		}
		
		///[J T]
		public static int LastIndexOf<T>( T[] array, T item ) {
			return Array.LastIndexOf (array, item);
		}
		
		///[J T]
		public static T First<T>( T[] array ) {
			// An empty array gives default(T) instead of throwing.
			if ( array.Length > 0 ){
				return array[0];
			}
			
			return default(T);
		}
		
		///[H T] 
		public static T[] First<T>( T[] array, int count ) {
			count = Math.Min( array.Length, count );
			return Copy(array, 0, count);
		}
		
		///[H T] 
		public static T[] Last<T>( T[] array, int count ) {
			count = Math.Min( array.Length, count );
			// Copies from Length - count to the end. Example: length 5, count 2 copies items 3 and 4.
			return Copy(array, array.Length - count, null);
		}
		
		///[H T]
		public static void Devide<T>( T[] array, out T[] arrayA, out T[] arrayB, int index ) {
			
			// Out-of-range indexes are clamped. An index at or past the end puts everything in
			// arrayA, and zero or below puts everything in arrayB; in both cases the input array
			// itself is handed out, not a copy.
			if ( index >= array.Length ) {
				arrayA = array; 
				arrayB = new T[0];
				
				return;
			}
			if ( index <= 0 ) {
				arrayB = array; 
				arrayA = new T[0];
				
				return;
			}
			
			arrayA = new T[index];
			arrayB = new T[array.Length - index]; 
			
			Array.Copy(array, 0, arrayA, 0, arrayA.Length );
			Array.Copy(array, index, arrayB, 0, arrayB.Length );
		}
		
		///[H T]
		public static T[] Insert<T>( T[] array, T item, int position ) {
			
			// The item is placed before the halves are copied around it; position must lie in
			// 0..Length or ret[position] throws, even though Devide would clamp it.
			var ret = new T[array.Length + 1];
			
			T[] arr1; T[] arr2;
			
			Devide(array, out arr1, out arr2, position);
			ret[ position ] = item;
			
			Array.Copy(arr1, 0, ret, 0, arr1.Length );
			Array.Copy(arr2, 0, ret, position + 1, arr2.Length );
			
			return ret;
		}
		
		///[H T] 
		public static void Insert<T>( ref T[] array, T item, int position ) {
			
			var ret = new T[array.Length + 1];
			
			T[] arr1; T[] arr2;
			
			Devide(array, out arr1, out arr2, position);
			ret[ position ] = item;
			
			Array.Copy(arr1, 0, ret, 0, arr1.Length );
			Array.Copy(arr2, 0, ret, position + 1, arr2.Length );
			
			array = ret;
		}
		
		///[H T]
		public static T[] Insert<T>( T[] array, T[] items, int position ) {
			
			// The layout is front part, items, then the rest, so inserting [x,y] into [a,b,c] at 1
			// gives [a,x,y,b,c]; out-of-range positions throw from Array.Copy.
			var ret = new T[array.Length + items.Length];
			
			T[] arr1; T[] arr2;
			
			Devide(array, out arr1, out arr2, position);
			
			Array.Copy(arr1, 0, ret, 0, arr1.Length );
			Array.Copy(items, 0, ret, position, items.Length );
			Array.Copy(arr2, 0, ret, position + items.Length, arr2.Length );
			
			return ret;
		}
		
		///[H T]
		public static void Insert<T>( ref T[] array, T[] items, int position ) {
			
			var ret = new T[array.Length + items.Length];
			
			T[] arr1; T[] arr2;
			
			Devide(array, out arr1, out arr2, position);
			
			Array.Copy(arr1, 0, ret, 0, arr1.Length );
			Array.Copy(items, 0, ret, position, items.Length );
			Array.Copy(arr2, 0, ret, position + items.Length, arr2.Length );
			
			array = ret;
		}
		
		///[H T]
		public static void Add<T>( ref T[] array, T item ) {
			array = Add (array, item);
		}
		///[H T]
		public static T[] Add<T>( T[] array, T item ) {
			// Inserting at Length makes Devide put everything in the front part, so the item lands
			// last.
			return Insert(array, item, array.Length);
		}
		
		///[H T]
		public static T Pop<T>( ref T[] array ) {
			
			// Takes the first element and keeps the rest; an empty array throws when the length -1
			// array is allocated.
			var ret = new T[array.Length - 1];
			
			Array.Copy(array, 1, ret, 0, ret.Length );
			
			var result = array[0]; 
			
			array = ret;
			
			return result;
		}
		
		///[H T]
		public static T Shift<T>( ref T[] array ) {
			
			// Takes the last element, read at the index equal to the new length, and keeps the
			// front.
			var ret = new T[array.Length - 1];
			
			Array.Copy(array, 0, ret, 0, ret.Length );
			
			var result = array[ ret.Length ]; 
			
			array = ret;
			
			return result;
		}
		
		///[H T]
		public static T[] RemoveFrom<T>( T[] array, int startIndex, int count ) {
			
			// A startIndex past the end returns the input array itself, and a count running past
			// the end is cut back; length 5, startIndex 3 and count 4 become count 2, returning
			// items 0 to 2.
			if ( startIndex > array.Length ){
				return array;
			}
			if ( startIndex + count > array.Length ){
				count = array.Length - startIndex;
			}
			
			var result = new T[ array.Length - count ];
							
			Array.Copy(array, 0, result, 0, startIndex);
			Array.Copy(array, startIndex + count, result, startIndex, array.Length - (startIndex + count));
			
			return result;
		}
		
		///[H T]
		public static void RemoveFrom<T>( ref T[] array, int startIndex, int count ) {
			array = RemoveFrom(array, startIndex, count);
		}

        ///[H T] 
		public static T[] Copy<T>( T[] array, int? start, int? end ) {
            // Works like a Python slice: a negative start or end counts from the back, a missing
            // start means 0, a missing end means Length, and start past end gives an empty array.
            // Length 5 with start -2 and no end becomes 3..5, two items; indexes still outside
            // 0..Length after this throw from Array.Copy.
            if (start.HasValue)
            {
                start = start.Value < 0 ? array.Length + start.Value : start;
            }
            else
            {
                start = 0;
            }
		    if (end.HasValue)
		    {
		        end = end.Value < 0 ? array.Length + end.Value : end;
		    }
            else
            {
                end =  array.Length;
            }
			
			if ( start > end ) {
				return new T[0];
			}
			
			var length = end.Value - start.Value;
            
			var ret = new T[ length ];
			
			Array.Copy(array, start.Value, ret, 0, length);
			
			return ret;
		}   
        
		///[H T] 
		public static void Copy<T>( ref T[] array, int? start, int? end ) {
            array = Copy(array, start, end);
		}
		
		///[H T] 
		public static void Copy<T>( ref T[] array, string pythonArrayString ) {
			array = Copy (array, pythonArrayString);
		}
		
		///[H T] 
		public static T[] Copy<T>( T[] array, string pythonArrayString ) {
            int? start = default(int?);
            int? end = default(int?);
            
			// Accepts "start:end" with either side optional, such as "1:" or ":-1"; anything after
			// a second colon is ignored, and non-numeric text throws from int.Parse.
			if ( pythonArrayString.IndexOf( ":" ) > -1 ) {
				var points = pythonArrayString.Split(':');
				
				if ( points[0] != string.Empty ) {
					start = int.Parse(points[0]);
				}
				if ( points[1] != string.Empty ) {
					end = int.Parse(points[1]);
				}
                
                return Copy(array, start, end);
			}
			else { 
				// A single index, negative from the back, returns a one-item array, or an empty
				// array if it falls outside the array.
				int id = int.Parse( pythonArrayString ); 
				
				if (id < 0 ){ id = array.Length + id; } 
				if (id < 0 ){ return new T[0]; }
				if (id >= array.Length ){ return new T[0]; } 
				
				return new T[] {array[ id ]};
			}
		}
		
		///[J T]
		public static int[] Range( int start, int end, int step ) {
			
			// Each Add copies the whole array, so the cost grows quadratically with the count;
			// when start < end, step must be positive or the loop never ends.
			var ret = new int[0];
			
			for( int i = start; i < end; i += step ) {
				Add(ref ret, i);
			}
			
			return ret;
		}   
		
		///[J T]
		public static int[] Range( int start, int end ) {
			return Range (start, end, 1);
		}
		///[J T]
		public static int[] Range( int end ) {
			return Range (0, end, 1);
		}
		
		///[H T]
        public System.Collections.Generic.IEnumerator<int> XRange( int start, int end, int step ) {
			// These are instance methods, unlike the rest, so they need a U object; values are
			// produced lazily as MoveNext is called.
			for( int i = start; i < end; i += step ) {
				yield return i;
			}
			yield break;
		}   
		///[H T] 
		public System.Collections.Generic.IEnumerator<int> XRange( int start, int end ) {
			return XRange (start, end, 1);
		}
        
		///[H T]
		public System.Collections.Generic.IEnumerator<int> XRange( int end ) {
			return XRange (0, end, 1);
		}
		
		///[J T]
		public static string[] Keys<T>( T obj ) {
			// Keys and Values both walk the public properties of the runtime type, static ones
			// included.
			var props = new List<string>();
			foreach (PropertyInfo prop in obj.GetType().GetProperties()) {
				props.Add(prop.Name);
			}
			return props.ToArray();
		}
		///[J T]
		public static object[] Values<T>( T obj ) {
			var props = new List<object>();
			foreach (PropertyInfo prop in obj.GetType().GetProperties()) {
				try{
					// A property whose getter throws, such as an indexer, is skipped, so Values
					// can be shorter than Keys and stop lining up with it.
					props.Add(prop.GetValue(obj, null));
				} catch {}
			}
			return props.ToArray();
		}
		///[J T] 
		public static string[] Functions<T>( T obj ) {
			var temp = new List<string>();
			
			foreach (MethodInfo method in obj.GetType().GetMethods()) {
                // GetMethods already returns only public methods, so this test just drops statics;
                // property accessors and inherited methods such as ToString are listed too.
                if (method.IsPublic && !method.IsStatic){
					temp.Add(method.Name);
				}
			}
			
			return temp.ToArray();
		}
		
		///[H T]
		public static bool Has<T>( T obj, string name ) {
			// Property names match case-sensitively; fields and methods are not checked.
			foreach (PropertyInfo prop in obj.GetType().GetProperties()) {
    			if ( prop.Name == name ){
					return true;
				}
			}
			return false;
		}
		
		///[H T]
		public static T[] Union<T>( params object[] arrays ){
			// Each argument is cast to T[], so anything else throws. Items keep their first-seen
			// order and duplicates are dropped: {1,2} and {2,3} give 1,2,3.
			var result = new List<T>();
			
			foreach( var array in arrays ) {
				foreach( var item in (T[])array ) {
					if ( result.IndexOf(item) == -1 ){
						result.Add(item);
					}
				}
			}
			
			return result.ToArray();
		}
		
		///[H T]
		public static T[] Intersection<T>( params object[] arrays ){
			return null;
		}
		
		///[J T]
		public static void Times( int count, DIterator indexer ){
			// Calls indexer with 0 to count-1; a count of 0 or below calls nothing.
			for( int i = 0; i < count; i++ ) {
				indexer( i );
			}
		}
		
		///[J T]
		public static string UniqueId() {
			// Format "N" gives 32 hex digits without hyphens; the overload below puts the prefix
			// in front unchanged.
			return System.Guid.NewGuid().ToString("N");
		}
		///[J T]
		public static string UniqueId( string prefix ) {
			return prefix + System.Guid.NewGuid().ToString("N");
		}
		
	}
}
