/*
 * Field-only record with no behaviour, mixing integer settings such as set_num and position with
 * many string fields.
 */
namespace ServerStatic{
	public class Tutorial{
		public int id;                  
		public int set_num;             
		public int type;                
		public int position;            
		public string indicator_obj;    
		public string indicator;        
		public string arro_pos;         
		public int indicaor_direction;  
		public int indicator_type;      
		/// <summary>
		/// Kept as raw text; nothing in this class parses or checks it.
		/// </summary>
		public string input_range;      
		public string img;              
		public string img2;             
		public string text1;            
		public string text2;            
		public string item_ids;
	}
}
