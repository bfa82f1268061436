//此代码为自动代码，请不要修改此代码！否则可能会修改丢失！
using UnityEngine;

namespace Config
{
	/// <summary>
	/// One row of the bag capacity table, made of public fields with no logic.
	/// </summary>
	public class BagCapacity
	{		
		///道具容量配置表

			public int id;
  
			///背包大小
			public int bag_max;

			/// <summary>
			/// Jagged array: each inner array can have its own length. The field stays null until
			/// something assigns it, so check it before indexing.
			/// </summary>
			public int[][] consume;
  
		}
	public class Coin
	{		
		///金币数据表

			public int id;
  
			///金币名
			public string name;

			
			public int max;
  
		}
	public class Item
	{		
		///道具表

			public int id;
  
			///图片资源名称
			public string res;

			///道具道具名称
			public string name;

			
			///道具描述
			public string des;

			//	//道具类别
			public int type;

			//	//道具品质
			public int grade;

			//	//道具院系类型
			public int school;

			//	//道具CD时间
			public int cd;

			//	//BUFF配置id
			public int buff_conf;

			//	//兑换果核
			public int[][] sell_reward;

			
			///初始数量
			public int init_num;

			//	//库存值
			public int stock_num;

			
			///资源
			public string clothRes;

			//	//替换身体部分
			public int[] clothBody;

			
			///对阵代码
			public string camp_code;
  
		}
	public class Pet
	{		
		///精灵数据表

			public int id;
  
			///类型
			public int type;

			
			///名称
			public string name;

			
			///描述
			public string description;

			
			///头像
			public string image;
  
		}
	/// <summary>
	/// One level row. Map and reward are jagged, so map rows need not share a width. Unset int
	/// fields read as 0.
	/// </summary>
	public class StarCoreGameMap
	{		
		///航拍宇宙关卡表

			public int id;
  
			///关卡名称
			public string name;

			//	//航拍科目：影视、动画、游戏、表演、管理
			public int school;

			//	//年级
			public int grade;

			
			///碎片时间
			public int fragment;

			//	//畅快时间
			public int shit;

			//	//幸运时间
			public int lucky;

			//	//轰炸时间
			public int bomb1;

			//	//超级轰炸时间
			public int bomb2;

			//	//终极轰炸时间
			public int bomb3;

			
			///停留时间
			public int rest;

			//	//提示时间
			public int hint;

			//	//步数
			public int step;

			
			///地图数据
			public int[][] map;

			///积分
			public int[] score;

			///关卡奖励
			public int[][] reward;

			///复活价格
			public int[] resumeprice;

			//	//星核NPCID
			public int[] StarNpcId;
  
		}
	public class StarCoreNpc
	{		
		///航拍宇宙NPC表

			public int id;
  
			///星核模型
			public string modelRes;

			///星核动画
			public string actlRes;

			///星核效果
			public string effectRes;

			
			///基座位置
			public int seat;

			///生成参数
			public int launch;

			///特效
			public int effect;

			//	//持续类型
			public int continueType;

			//	//持续时间
			public int continueTime;

			//	//相同消失自身ID
			public int placeId;

			//	//相同生成转换数ID
			public int replaceId;

			//	//转换数量
			public int replaceNum;

			
			///轰炸范围
			public string bombScope;

			
			///星核消除时合成掉落的物品ID
			public string target;

			///指定星核ID下移
			public int targetAppoint;
  
		}
	public class Translate
	{		
		///翻译文本

			public int id;
  
			///文本key
			public string key;

			///文本value
			public string value;
  
		}
	/// <summary>
	/// Translate holds one value per key, while this row keeps one column per language.
	/// </summary>
	public class TranslateN
	{		
		///翻译文件

			public int id;
  
			///文本key
			public string key;

			///简体
			public string zh_cn;

			///繁体
			public string zh_tc;

			///英文
			public string en_us;
  
		}
	
}
