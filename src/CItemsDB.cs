/*
 * Holds a static catalogue that turns numbered items into texture paths, groups those paths into
 * named level packs, and draws a shuffled item list for the level being played. Init must run
 * first: BuildItemCache fills the number-to-name map, and LoadTextures then reads it through
 * AddItem and GetItemName while CreateLevelPack supplies the empty level lists.
 * GenerateRandomlyItems copies a random order of one level's entries into a single shared list and
 * sets a shared count. The cactus and tutorial inserters then edit that same list, and
 * GetLevelItem and GetLevelItemsCount read it back. Sudden-death levels start empty and are filled
 * by copying another pack's level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static, so every caller shares one catalogue and one current-level list. No member here rebuilds
/// the packs after Init, so changes made by SetItemsForSuddenDeath stay in place for later calls.
/// </summary>
public static class CItemsDB {
	/// <summary>
	/// Special items for tutorials.
	/// </summary>
	public const string c_SpecialItemRepair = "Textures/flying_objects/special/lahev_healt";
	/// <summary>
	/// Returned by GetSpecialItem for TIMEWARP, and put at the front of the current level by
	/// AddTimeWarpTutorial.
	/// </summary>
	public const string c_SpecialItemTimeWarp = "Textures/flying_objects/special/lahev_time";
	/// <summary>
	/// Returned by GetSpecialItem for HINT, and put at the front of the current level by
	/// AddHintTutorial.
	/// </summary>
	public const string c_SpecialItemHint = "Textures/flying_objects/special/lahev_hint";
	
	/// <summary>
	/// Starts as the number of slots GenerateRandomlyItems filled and rises by one for each cactus
	/// AddCactusesToLevelItems inserts. Front insertions (tutorial items and AddCactusToFirstIndex)
	/// leave it unchanged, so it can be smaller than s_RandomlyItems.Count. It also bounds the
	/// positions drawn for cactuses.
	/// </summary>
	private static int s_LevelItemsCount;
	
	/// <summary>
	/// Maps an item number to the file name that AddItem appends to the texture folder: a number
	/// followed by space-separated tag words. BuildItemCache fills it, and GetItemName is its only
	/// reader.
	/// </summary>
	private static Dictionary<int, string> s_ItemNames = new Dictionary<int, string>();
	/// <summary>
	/// Items for actual level.
	/// </summary>
	private static List<string> s_RandomlyItems = new List<string>();
	/// <summary>
	/// Contains all levels packs.
	/// </summary>
	private static Dictionary<string, List<List<string>>> s_LevelPacks = new Dictionary<string, List<List<string>>>();
	/// <summary>
	/// Contains cactuses that should be added to certain levels.
	/// </summary>
	private static List<string> s_CactusesNames = new List<string>();
	
	/// <summary>
	/// Set only after both builders finish, so any later Init call returns at once. Both builders
	/// use Dictionary.Add, which throws ArgumentException on a key already present, so they must
	/// run only once.
	/// </summary>
	private static bool s_Inited = false;
	/// <summary>
	/// Call this before any other public member. Until it runs, s_LevelPacks holds no packs, so
	/// every lookup by pack name throws KeyNotFoundException, and s_CactusesNames is empty.
	/// </summary>
	public static void Init()
	{
		if(s_Inited == true){
			return;
		}
		
		// Must come before LoadTextures, because each AddItem call there resolves its number
		// through s_ItemNames and throws if the key is not yet present.
		BuildItemCache();
		LoadTextures();
		s_Inited = true;
	}
	
	/// <summary>
	/// Builds dictionary that contains files names for items numbers.
	/// </summary>
	private static void BuildItemCache(){
		// Keys 1 to 9 map to zero-padded names such as "01 wood four school", so a name cannot be
		// rebuilt from the key alone and this table is the only link. AddItem turns key 1 into
		// "Textures/flying_objects/01 wood four school".
		s_ItemNames.Add(1, "01 wood four school");
		s_ItemNames.Add(2, "02 wood sharp tool office flammable hand cheap school");
		s_ItemNames.Add(3, "03 nature food vegetable kitchen bio plant vegetarian green healthy");
		s_ItemNames.Add(4, "04 kitchen metal two tool food sharp");
		s_ItemNames.Add(5, "05 sign yellow safe");
		s_ItemNames.Add(6, "06 art fun sound wood music flammable heavy leisure loud play");
		s_ItemNames.Add(7, "07 head blue safe sport attack");
		s_ItemNames.Add(8, "08 two yellow solid plastic");
		s_ItemNames.Add(9, "09 tool sharp hand metal wood");
		s_ItemNames.Add(10, "10 green cloth woman fashion dress");
		// Entries follow the text order of the names (10, then 100 to 109, then 11), not numeric
		// order. Dictionary lookups ignore insertion order, so a new entry can go anywhere, but a
		// key repeated anywhere in this method makes Add throw.
		s_ItemNames.Add(100, "100 nature rounded blue fruit food kitchen plant one");
		s_ItemNames.Add(101, "101 blue rounded glass winter fun leisure circle cold");
		s_ItemNames.Add(102, "102 metal office two small light business work cheap");
		s_ItemNames.Add(103, "103 glass drink red");
		s_ItemNames.Add(104, "104 black historical rounded fashion adult cloth head");
		s_ItemNames.Add(105, "105 electronic blue communication engineering business technology connection");
		s_ItemNames.Add(106, "106 fruit red food kitchen nature plant bio healthy");
		s_ItemNames.Add(107, "107 fruit green rounded food kitchen nature plant bio healthy");
		s_ItemNames.Add(108, "108 fruit rounded orange food kitchen nature bio plant healthy circle");
		s_ItemNames.Add(109, "109 fruit red rounded food kitchen nature one plant bio healthy vegetarian");
		s_ItemNames.Add(11, "11 cloth fashion red woman dress");
		s_ItemNames.Add(110, "110 three yellow fruit food kitchen nature plant bio healthy growing");
		s_ItemNames.Add(111, "111 fruit green food kitchen nature plant bio healthy");
		s_ItemNames.Add(112, "112 fruit rounded yellow food kitchen nature plant bio healthy");
		s_ItemNames.Add(113, "113 food vegetable blue kitchen nature one bio plant healthy organic");
		s_ItemNames.Add(114, "114 hot red vegetable food kitchen nature bio healthy");
		s_ItemNames.Add(115, "115 food vegetable rounded red kitchen nature bio healthy");
		s_ItemNames.Add(116, "116 food vegetable orange kitchen nature bio healthy plant");
		s_ItemNames.Add(117, "117 fruit yellow food kitchen nature one healthy bio plant cheap growing");
		s_ItemNames.Add(118, "118 fruit rounded orange food kitchen nature bio plant healthy vegetarian organic growing");
		s_ItemNames.Add(119, "119 yellow tool");
		s_ItemNames.Add(12, "12 three alien green living");
		// Key 120 is never added, and neither are 126 and 128 further down. GetItemName on an
		// absent number throws KeyNotFoundException, so every AddItem call must use a number that
		// is present here.
		s_ItemNames.Add(121, "121 fruit green rounded food kitchen nature bio healthy circle");
		s_ItemNames.Add(122, "122 fruit rounded food kitchen nature bio plant growing");
		s_ItemNames.Add(123, "123 fruit rounded food kitchen nature bio");
		s_ItemNames.Add(124, "124 nature green food vegetable kitchen rounded bio organic");
		s_ItemNames.Add(125, "125 nature food vegetable kitchen bio plant vegetarian");
		s_ItemNames.Add(127, "127 nature green food vegetable kitchen bio healthy");
		s_ItemNames.Add(129, "129 glass rounded liquid drink adult");
		s_ItemNames.Add(13, "13 two kitchen black solid");
		s_ItemNames.Add(130, "130 glass rounded liquid drink water cheap");
		s_ItemNames.Add(131, "131 glass rounded liquid drink adult");
		s_ItemNames.Add(132, "132 glass rounded food vegetarian bio organic");
		s_ItemNames.Add(133, "133 glass food kitchen cooking");
		s_ItemNames.Add(134, "134 glass rounded red food");
		s_ItemNames.Add(135, "135 glass rounded danger liquid toxic sign orange");
		s_ItemNames.Add(136, "136 glass rounded liquid danger green measure toxic");
		s_ItemNames.Add(137, "137 glass rounded yellow sweet healthy nature");
		s_ItemNames.Add(138, "138 glass rounded head two black");
		s_ItemNames.Add(139, "139 glass transport car black automobile");
		s_ItemNames.Add(14, "14 flower nature plant blue growing silent");
		s_ItemNames.Add(140, "140 glass rounded bathroom");
		// Keys 141 and 153 are skipped as well. A gap only matters when an AddItem call names it.
		s_ItemNames.Add(142, "142 glass squared one");
		s_ItemNames.Add(143, "143 paper squared office flammable light cheap");
		s_ItemNames.Add(144, "144 paper squared green flammable business");
		s_ItemNames.Add(145, "145 paper squared flammable two animal legs");
		s_ItemNames.Add(146, "146 paper squared flammable");
		s_ItemNames.Add(147, "147 paper squared blue solid office business");
		s_ItemNames.Add(148, "148 paper squared art blue relax school");
		s_ItemNames.Add(149, "149 paper squared solid flammable");
		s_ItemNames.Add(15, "15 wood sharp blue hand school two");
		s_ItemNames.Add(150, "150 relax paper squared fun communication flammable hand leisure media");
		s_ItemNames.Add(151, "151 paper squared flammable transport brown");
		s_ItemNames.Add(152, "152 paper squared flammable cheap");
		s_ItemNames.Add(154, "154 paper rounded fun kids flammable leisure child kids' room");
		s_ItemNames.Add(155, "155 paper squared light adult safe");
		s_ItemNames.Add(156, "156 paper rounded drink red hand stripes");
		s_ItemNames.Add(157, "157 meat rounded kitchen food bio unhealthy");
		s_ItemNames.Add(158, "158 food vegetable rounded red kitchen nature bio healthy two organic");
		s_ItemNames.Add(159, "159 transport rounded car measure engineering fast circle");
		s_ItemNames.Add(16, "16 flower plant nature orange growing one summer");
		// No keys 161 or 162 exist; the next key after 160 is 163.
		s_ItemNames.Add(160, "160 yellow sharp traveling three");
		s_ItemNames.Add(163, "163 car rounded transport black ground traveling automobile circle vehicle");
		s_ItemNames.Add(165, "165 squared office work sign indoor business");
		s_ItemNames.Add(166, "166 electronic squared communication indoor modern engineering business technology connection");
		s_ItemNames.Add(167, "167 electronic rounded communication modern engineering technology connection");
		s_ItemNames.Add(168, "168 rounded game leisure fun tool modern play vehicle");
		s_ItemNames.Add(169, "169 bio nature yellow flower plant growing");
		s_ItemNames.Add(17, "17 animal yellow sign squared danger fur two legs");
		s_ItemNames.Add(170, "170 bio nature animal water swim no legs living");
		s_ItemNames.Add(171, "171 bio food kitchen yellow rounded");
		s_ItemNames.Add(172, "172 squared kitchen food bio");
		s_ItemNames.Add(173, "173 squared metal heavy safe expensive");
		s_ItemNames.Add(174, "174 metal light house hand");
		s_ItemNames.Add(175, "175 metal rounded solid tool");
		s_ItemNames.Add(176, "176 metal rounded sport two");
		s_ItemNames.Add(177, "177 metal rounded yellow one");
		s_ItemNames.Add(178, "178 metal rounded food modern kitchen");
		s_ItemNames.Add(179, "179 metal rounded drink orange liquid");
		s_ItemNames.Add(18, "18 sign squared transport");
		s_ItemNames.Add(180, "180 metal rounded red drink");
		s_ItemNames.Add(181, "181 metal sharp kitchen danger weapon adult hand");
		s_ItemNames.Add(182, "182 plastic blue squared adult modern business");
		s_ItemNames.Add(183, "183 electronic plastic blue squared office engineering hand technology business school");
		// Tags may contain spaces and apostrophes, as in kids' room. AddItem copies the whole
		// value into the path character for character.
		s_ItemNames.Add(184, "184 plastic rounded blue child kids' room");
		s_ItemNames.Add(185, "185 plastic rounded leisure child kids' room sea fun relax colorful summer beach");
		s_ItemNames.Add(186, "186 plastic rounded blue child kids' room silent");
		s_ItemNames.Add(187, "187 plastic rounded leisure child safe kids' room fun sea colorful summer beach");
		s_ItemNames.Add(188, "188 plastic squared game child yellow two kids' room fun leisure");
		s_ItemNames.Add(189, "189 plastic rounded kitchen yellow drink");
		s_ItemNames.Add(19, "19 child kid car yellow squared sign traveling automobile");
		s_ItemNames.Add(190, "190 green gas rounded flying light air cheap leisure slow");
		s_ItemNames.Add(191, "191 gas rounded slow flying light silent air colorful");
		s_ItemNames.Add(192, "192 gas blue flying air silent water nature");
		s_ItemNames.Add(193, "193 gas blue flammable light modern cheap");
		s_ItemNames.Add(195, "195 gas hot flammable red light warm");
		s_ItemNames.Add(196, "196 gas toxic head attack danger");
		s_ItemNames.Add(197, "197 gas hot rounded toxic head adult");
		s_ItemNames.Add(198, "198 liquid blue rounded office drink water");
		s_ItemNames.Add(20, "20 yellow plastic sign");
		s_ItemNames.Add(200, "200 red liquid toxic measure");
		s_ItemNames.Add(201, "201 red liquid rounded kitchen drink hot");
		s_ItemNames.Add(202, "202 liquid rounded kitchen drink hot");
		s_ItemNames.Add(203, "203 glass rounded liquid drink yellow cold adult");
		s_ItemNames.Add(204, "204 solid blue cold rounded house winter");
		s_ItemNames.Add(205, "205 solid blue cold squared winter water");
		s_ItemNames.Add(206, "206 solid yellow tool engineering modern work");
		s_ItemNames.Add(207, "207 solid three cold child fun silent winter water leisure");
		s_ItemNames.Add(208, "208 one tool engineering noisy hand work");
		s_ItemNames.Add(209, "209 three office squared flammable business colorful");
		s_ItemNames.Add(21, "21 work engineering measure house tool garage");
		s_ItemNames.Add(210, "210 three rounded game leisure sport fun");
		s_ItemNames.Add(211, "211 three rounded measure engineering things");
		s_ItemNames.Add(212, "212 three metal kitchen food hand");
		s_ItemNames.Add(213, "213 three living room light relax indoor");
		s_ItemNames.Add(216, "216 three child game sea outdoor summer beach");
		s_ItemNames.Add(217, "217 three red child kids' room transport slow fun leisure plastic colorful play");
		s_ItemNames.Add(218, "218 electronic four living room music indoor expensive noisy sound technology modern loud");
		s_ItemNames.Add(22, "22 animal fur outdoor nature four legs");
		s_ItemNames.Add(220, "220 squared wood red four legs flammable");
		s_ItemNames.Add(221, "221 four house metal colorful");
		s_ItemNames.Add(224, "224 sport traveling speed feet ground fun city");
		s_ItemNames.Add(225, "225 four hand sign skin");
		s_ItemNames.Add(226, "226 one yellow hot flammable gas danger engineering");
		s_ItemNames.Add(229, "229 two air transport red airplane city traveling things");
		s_ItemNames.Add(23, "23 wild animal danger fur four legs forest meat");
		s_ItemNames.Add(230, "230 two red kitchen food solid");
		s_ItemNames.Add(231, "231 yellow rounded bike drink sport liquid");
		s_ItemNames.Add(232, "232 bike plastic safe red head things");
		s_ItemNames.Add(233, "233 transport red rounded two bike garage silent ground traveling vehicle");
		s_ItemNames.Add(234, "234 red bike safe metal");
		s_ItemNames.Add(236, "236 car red metal transport big heavy noisy expensive automobile adult machine");
		s_ItemNames.Add(238, "238 car transport red communication sign");
		s_ItemNames.Add(239, "239 transport orange rounded car plastic stripes");
		s_ItemNames.Add(24, "24 animal feather bio sea water swim two legs flying");
		s_ItemNames.Add(240, "240 car red yellow transport sign automobile");
		s_ItemNames.Add(241, "241 car red liquid transport flammable vehicle");
		s_ItemNames.Add(243, "243 feet sea summer relax leisure red solid beach things");
		s_ItemNames.Add(244, "244 red metal sport mountain safe things");
		s_ItemNames.Add(245, "245 car transport yellow fast traveling work city automobile vehicle");
		s_ItemNames.Add(246, "246 orange night cloth bathroom relax fluffy soft solid dress");
		s_ItemNames.Add(247, "247 airplane transport flying fast noisy expensive air traveling loud plane");
		s_ItemNames.Add(248, "248 airplane yellow flying silent air transport");
		s_ItemNames.Add(249, "249 airplane transport flying fast noisy air expensive traveling loud");
		s_ItemNames.Add(25, "25 animal flying nature feather air two legs living");
		s_ItemNames.Add(250, "250 airplane air transport communication vertical connection");
		s_ItemNames.Add(251, "251 ship red big water slow transport traveling expensive swim sea");
		s_ItemNames.Add(252, "252 ship yellow sea water swim machine");
		s_ItemNames.Add(253, "253 ship head sea sign danger black historical");
		s_ItemNames.Add(254, "254 ship black sign cloth danger sea");
		s_ItemNames.Add(255, "255 ship historical weapon noisy heavy attack danger loud");
		s_ItemNames.Add(256, "256 ship safe plastic orange rounded water sea swim");
		s_ItemNames.Add(257, "257 ship blue water sea");
		s_ItemNames.Add(258, "258 ship rounded wood transport flammable hand water solid sea");
		s_ItemNames.Add(259, "259 ship safe water sea yellow swim");
		s_ItemNames.Add(26, "26 animal nature water bio swim skin no legs meat");
		s_ItemNames.Add(260, "260 ship transport fast fun noisy sea water leisure machine");
		s_ItemNames.Add(261, "261 ship transport yellow slow sea water summer beach");
		s_ItemNames.Add(262, "262 ship transport four noisy water sea things");
		s_ItemNames.Add(263, "263 ship sport sea outdoor expensive transport traveling water silent");
		s_ItemNames.Add(264, "264 stripes ship red communication sea light connection");
		s_ItemNames.Add(265, "265 three child squared kids' room fun school leisure colorful play wood");
		s_ItemNames.Add(266, "266 drink kitchen glass two adult liquid");
		s_ItemNames.Add(267, "267 drink plastic rounded red cold relax");
		s_ItemNames.Add(268, "268 kitchen animal meat red food sea water slow swim");
		s_ItemNames.Add(269, "269 bio food kitchen sweet rounded cold");
		s_ItemNames.Add(27, "27 nature animal fur four legs");
		s_ItemNames.Add(271, "271 bio food kitchen sweet rounded unhealthy brown");
		s_ItemNames.Add(272, "272 bio food kitchen sweet rounded two");
		s_ItemNames.Add(273, "273 bio kitchen food meat red unhealthy");
		s_ItemNames.Add(274, "274 kitchen bio food sweet unhealthy");
		s_ItemNames.Add(275, "275 bio kitchen meat food");
		s_ItemNames.Add(276, "276 green four squared relax ground");
		s_ItemNames.Add(277, "277 green nature wood plant forest growing");
		s_ItemNames.Add(278, "278 wood rounded transport engineering flammable historical ground one vehicle");
		s_ItemNames.Add(279, "279 transport airplane flying green noisy big expensive modern air traveling plane");
		s_ItemNames.Add(28, "28 animal nature feather two legs meat living");
		s_ItemNames.Add(280, "280 car transport rounded sign measure vehicle");
		s_ItemNames.Add(281, "281 hot yellow rounded big nature light gas summer");
		s_ItemNames.Add(282, "282 kitchen hot warm white rounded drink");
		s_ItemNames.Add(283, "283 kitchen red electronic drink modern indoor machine hot");
		s_ItemNames.Add(284, "284 yellow plastic sharp");
		s_ItemNames.Add(285, "285 sport yellow metal game");
		s_ItemNames.Add(286, "286 sport game feet winter sharp");
		s_ItemNames.Add(287, "287 sport red game hand attack two");
		s_ItemNames.Add(289, "289 rounded sport game fun hand leisure play");
		s_ItemNames.Add(29, "29 fruit red healthy kitchen food");
		s_ItemNames.Add(290, "290 wood rounded weapon game sport hand attack flammable play");
		s_ItemNames.Add(291, "291 metal sharp tool kitchen weapon attack danger");
		s_ItemNames.Add(292, "292 sport rounded game fun kids' room feet school leisure");
		s_ItemNames.Add(294, "294 sport rounded game fun leisure flying air relax play");
		s_ItemNames.Add(295, "295 cloth blue kitchen hand hot safe things");
		s_ItemNames.Add(296, "296 blue kitchen cloth");
		s_ItemNames.Add(297, "297 kitchen red tool");
		s_ItemNames.Add(298, "298 kids' room child school kid colorful");
		s_ItemNames.Add(30, "30 flammable hot");
		s_ItemNames.Add(300, "300 kitchen red rounded drink");
		s_ItemNames.Add(301, "301 rounded blue child kids' room school traveling");
		s_ItemNames.Add(302, "302 office red plastic solid");
		s_ItemNames.Add(303, "303 yellow tool garage hand electric modern work");
		s_ItemNames.Add(304, "304 living room blue relax four indoor");
		s_ItemNames.Add(305, "305 living room electric red vertical light indoor");
		s_ItemNames.Add(306, "306 bathroom blue plastic");
		s_ItemNames.Add(307, "307 bathroom plastic green");
		s_ItemNames.Add(308, "308 bathroom yellow plastic child kids' room animal two legs swim");
		s_ItemNames.Add(309, "309 bathroom metal water");
		s_ItemNames.Add(31, "31 animal nature fur four legs forest");
		s_ItemNames.Add(310, "310 office blue work");
		s_ItemNames.Add(311, "311 bathroom wood head");
		s_ItemNames.Add(312, "312 bathroom head plastic red");
		s_ItemNames.Add(315, "315 kitchen electronic metal food modern indoor hot");
		s_ItemNames.Add(316, "316 yellow tool garage hand");
		s_ItemNames.Add(317, "317 sport man leisure game flying fun outdoor one kids' room air brown");
		s_ItemNames.Add(318, "318 cloth fashion feet transport outdoor leg mountain traveling brown dress");
		s_ItemNames.Add(319, "319 mountain wild animal nature danger fur attack forest four legs brown living");
		s_ItemNames.Add(32, "32 food vegetable vegetarian rounded red kitchen nature bio healthy organic");
		s_ItemNames.Add(320, "320 engineering metal science solid");
		s_ItemNames.Add(321, "321 science work engineering electronic tool metal measure school technology solid things");
		s_ItemNames.Add(322, "322 plant green water plastic tool garden growing");
		s_ItemNames.Add(323, "323 stripes black art fun tool squared leisure");
		s_ItemNames.Add(324, "324 water fun blue tool sea two plastic head leisure swim beach");
		s_ItemNames.Add(325, "325 squared work city business office brown");
		s_ItemNames.Add(326, "326 two red sport fun child rounded game leisure play");
		s_ItemNames.Add(327, "327 tool work engineering indoor hot metal one adult black");
		s_ItemNames.Add(328, "328 red fashion engineering city adult tool bathroom indoor technology loud things");
		s_ItemNames.Add(329, "329 stripes yellow red food unhealthy kitchen vegetarian colorful");
		s_ItemNames.Add(33, "33 nature animal fast outdoor feather two legs");
		s_ItemNames.Add(330, "330 toxic yellow rounded danger sign");
		s_ItemNames.Add(331, "331 animal outdoor ground mountain fluffy fur four legs");
		s_ItemNames.Add(332, "332 art fun sound tool music flammable light wood solid leisure play");
		s_ItemNames.Add(333, "333 outdoor fun ground city four child wood transport sport speed kids' room leisure");
		s_ItemNames.Add(334, "334 red rounded sweet kids food unhealthy");
		s_ItemNames.Add(337, "337 animal outdoor fast ground heavy four legs fur brown");
		s_ItemNames.Add(34, "34 nature food vegetable kitchen bio vegetarian organic");
		s_ItemNames.Add(340, "340 animal outdoor slow nature skin four legs sea living");
		s_ItemNames.Add(341, "341 outdoor long mountain traveling things");
		s_ItemNames.Add(342, "342 feather animal outdoor black sea nature cold two legs");
		s_ItemNames.Add(343, "343 art fun music sound light rounded noisy leisure loud");
		s_ItemNames.Add(344, "344 animal kid fluffy four legs fur living");
		s_ItemNames.Add(345, "345 art fun kid school leisure kids' room colorful");
		s_ItemNames.Add(346, "346 transport expensive metal fast noisy garage adult ground traveling bike vehicle");
		s_ItemNames.Add(347, "347 yellow black outdoors water fun sea sport leisure summer silent");
		s_ItemNames.Add(348, "348 red weapon metal tool sharp danger");
		s_ItemNames.Add(349, "349 outdoor fun ground mountain traveling green leisure");
		s_ItemNames.Add(35, "35 nature food kitchen bio plant vegetarian forest organic growing");
		s_ItemNames.Add(350, "350 outdoor fun heavy traveling mountain leisure");
		s_ItemNames.Add(351, "351 wood flammable nature plant mountain solid forest brown");
		s_ItemNames.Add(352, "352 art heavy metal yellow music sound");
		s_ItemNames.Add(353, "353 art fun red rounded leisure play things");
		s_ItemNames.Add(355, "355 metal sport outdoor fun adult leisure play");
		s_ItemNames.Add(356, "356 nature plant outdoor wood flammable forest");
		s_ItemNames.Add(357, "357 sport outdoor red fun plastic water sea leisure slow");
		s_ItemNames.Add(358, "358 yellow outdoor sport fun mountain leisure feet winter");
		s_ItemNames.Add(359, "359 animal fluffy nature outdoor slow fur four legs");
		s_ItemNames.Add(36, "36 nature green food vegetable kitchen bio plant healthy two organic");
		s_ItemNames.Add(360, "360 animal outdoor slow nature green silent skin no legs");
		s_ItemNames.Add(361, "361 animal fast fluffy danger speed fur four legs");
		s_ItemNames.Add(362, "362 sign city slow outdoor traveling rounded");
		s_ItemNames.Add(363, "363 animal slow fluffy black heavy fur forest four legs living");
		s_ItemNames.Add(364, "364 slow animal nature outdoor silent no legs");
		s_ItemNames.Add(365, "365 outdoor sport sea yellow green fun water leisure feet summer beach");
		s_ItemNames.Add(366, "366 blue animal slow nature silent skin four legs");
		s_ItemNames.Add(367, "367 art metal fun yellow sound music noisy one leisure loud play");
		s_ItemNames.Add(368, "368 plant green nature flower growing bio");
		s_ItemNames.Add(369, "369 yellow fast engineering ground city transport traveling heavy technology modern");
		s_ItemNames.Add(37, "37 nature green food vegetable kitchen bio plant healthy organic");
		s_ItemNames.Add(370, "370 metal fast danger attack weapon sharp");
		s_ItemNames.Add(371, "371 fast outdoor red transport light stripes air");
		s_ItemNames.Add(372, "372 fast engineering weapon attack danger metal noisy expensive air transport loud plane");
		s_ItemNames.Add(373, "373 glass rounded yellow drink liquid");
		s_ItemNames.Add(374, "374 transport city green flammable car automobile vehicle");
		s_ItemNames.Add(375, "375 red stone expensive fashion gold");
		s_ItemNames.Add(377, "377 night animal flying dark ugly air two legs");
		s_ItemNames.Add(378, "378 relax nature green wood plant outdoor sea summer beach");
		s_ItemNames.Add(379, "379 light animal small black air silent flying living");
		s_ItemNames.Add(38, "38 yellow long measure tool");
		s_ItemNames.Add(380, "380 night yellow rounded sky air light");
		s_ItemNames.Add(382, "382 danger water animal sea swim skin attack no legs");
		s_ItemNames.Add(383, "383 wood small light cheap danger adult flammable short hand red one");
		s_ItemNames.Add(384, "384 light flammable hot");
		s_ItemNames.Add(385, "385 historical cloth flammable outdoor");
		s_ItemNames.Add(386, "386 stripes green head cloth winter outdoor dress");
		s_ItemNames.Add(387, "387 green head cloth dress things");
		s_ItemNames.Add(388, "388 head cloth warm mountain fashion winter outdoor dress");
		s_ItemNames.Add(389, "389 green cloth feet one stripes dress");
		s_ItemNames.Add(39, "39 vegetable food kitchen green bio nature healthy organic");
		s_ItemNames.Add(393, "393 expensive historical yellow safe");
		s_ItemNames.Add(395, "395 expensive historical art squared living room");
		s_ItemNames.Add(396, "396 expensive historical head");
		s_ItemNames.Add(397, "397 attack nature animal danger slow silent skin no legs");
		s_ItemNames.Add(398, "398 stone expensive blue solid one");
		s_ItemNames.Add(40, "40 rounded red metal engineering four traveling mountain circle");
		s_ItemNames.Add(400, "400 dark sign");
		s_ItemNames.Add(401, "401 dark black attack danger");
		s_ItemNames.Add(402, "402 dark black night animal fluffy fur four legs living");
		s_ItemNames.Add(405, "405 water blue sea animal swim skin");
		s_ItemNames.Add(407, "407 historical animal flying bio green danger air two legs");
		s_ItemNames.Add(408, "408 feather historical paper communication flammable");
		s_ItemNames.Add(409, "409 black communication engineering electronic head music technology sound connection");
		s_ItemNames.Add(41, "41 fashion red cloth winter warm");
		s_ItemNames.Add(410, "410 historical stone art");
		s_ItemNames.Add(411, "411 historical stone sport game art silent");
		s_ItemNames.Add(412, "412 historical stone one");
		s_ItemNames.Add(413, "413 historical stone heavy");
		s_ItemNames.Add(42, "42 food vegetable orange kitchen bio nature healthy organic");
		s_ItemNames.Add(43, "43 vegetable food kitchen bio nature healthy organic");
		s_ItemNames.Add(44, "44 water yellow bio sea swim animal orange skin no legs living");
		s_ItemNames.Add(45, "45 blue long cloth fashion men two legs dress");
		s_ItemNames.Add(46, "46 light wood flammable historical hot");
		s_ItemNames.Add(47, "47 head warm green fashion cloth winter outdoor");
		s_ItemNames.Add(48, "48 fashion red cloth dress");
		s_ItemNames.Add(49, "49 blue transport mountain long slow air outdoor traveling");
		s_ItemNames.Add(50, "50 rounded metal engineering black machine");
		s_ItemNames.Add(51, "51 tool metal two sharp garage machine");
		s_ItemNames.Add(52, "52 wood flying weapon attack flammable historical air");
		s_ItemNames.Add(53, "53 metal weapon hand danger attack black noisy adult loud machine");
		s_ItemNames.Add(54, "54 two cloth red fashion woman sea dress");
		s_ItemNames.Add(55, "55 yellow rounded glass hot engineering light");
		s_ItemNames.Add(56, "56 glass rounded tool two black traveling");
		s_ItemNames.Add(57, "57 nature rounded two red fruit food kitchen");
		s_ItemNames.Add(58, "58 bio food kitchen rounded cheap organic");
		s_ItemNames.Add(59, "59 three city colorful");
		s_ItemNames.Add(60, "60 red cloth winter warm head");
		s_ItemNames.Add(61, "61 liquid glass");
		s_ItemNames.Add(62, "62 red nature flying slow light animal air");
		s_ItemNames.Add(63, "63 red cloth office business fashion work dress");
		s_ItemNames.Add(64, "64 blue nature flying light slow air silent summer");
		s_ItemNames.Add(65, "65 blue nature flying animal air feather forest two legs");
		s_ItemNames.Add(66, "66 car blue metal transport garage fast adult ground vehicle machine");
		s_ItemNames.Add(67, "67 liquid blue glass rounded");
		s_ItemNames.Add(68, "68 blue rounded nature liquid four water");
		s_ItemNames.Add(69, "69 blue nature solid water cold winter");
		s_ItemNames.Add(70, "70 fruit red rounded nature food solid kitchen");
		s_ItemNames.Add(71, "71 red sharp metal tool two hand");
		s_ItemNames.Add(72, "72 electronic blue squared leisure fun communication engineering indoor relax living room technology connection media");
		s_ItemNames.Add(73, "73 blue nature food meat animal water liquid swim skin no legs sea silent");
		s_ItemNames.Add(74, "74 electronic blue squared communication solid engineering business modern technology connection");
		s_ItemNames.Add(75, "75 electronic blue communication rounded expensive engineering technology connection media circle");
		s_ItemNames.Add(76, "76 electronic plastic blue squared engineering communication technology media");
		s_ItemNames.Add(77, "77 red squared game two fun leisure");
		s_ItemNames.Add(78, "78 red game fun two leisure");
		s_ItemNames.Add(79, "79 red squared game paper leisure two flammable cheap");
		s_ItemNames.Add(80, "80 red rounded leisure game sport play");
		s_ItemNames.Add(81, "81 orange rounded big flying heavy air");
		s_ItemNames.Add(82, "82 music rounded leisure fun noisy city circle loud");
		s_ItemNames.Add(83, "83 paper squared communication flammable adult cheap media hand");
		s_ItemNames.Add(84, "84 squared paper communication flammable cheap connection");
		s_ItemNames.Add(85, "85 squared game leisure two relax");
		s_ItemNames.Add(86, "86 electronic rounded music communication plastic fun sound leisure technology media circle play");
		s_ItemNames.Add(87, "87 plastic yellow communication tool hand cheap");
		s_ItemNames.Add(88, "88 green nature wood vertical plant forest");
		s_ItemNames.Add(89, "89 paper leisure sharp flying flammable fun light air cheap relax");
		s_ItemNames.Add(90, "90 transport rounded car hand black traveling automobile circle vehicle");
		s_ItemNames.Add(91, "91 yellow transport metal child school ground traveling car automobile vehicle");
		s_ItemNames.Add(92, "92 rounded glass tool");
		s_ItemNames.Add(93, "93 rounded plastic leisure black music fun sound media circle");
		s_ItemNames.Add(94, "94 music communication tool black noisy technology sound electronic connection media loud");
		s_ItemNames.Add(95, "95 sport rounded leisure game one black fun circle");
		s_ItemNames.Add(96, "96 green transport sport");
		s_ItemNames.Add(97, "97 glass rounded two measure time silent historical");
		s_ItemNames.Add(98, "98 metal transport blue flying engineering traveling fast noisy expensive air technology machine");
		// Keys run from 1 to 413 with gaps. A new item needs its own key here before any AddItem
		// call can use it.
		s_ItemNames.Add(99, "99 nature green food vegetable kitchen bio plant healthy");
	}
	
	/// <summary>
	/// Builds only path strings and loads no assets. It first creates every pack with its empty
	/// level lists, then appends one path per AddItem call, so each AddItem must name a pack and a
	/// level created here.
	/// </summary>
	private static void LoadTextures()
	{
        // The second argument sets how many levels a pack has, so AddItem may use levels 1 to 10
        // for this pack. A higher level throws ArgumentOutOfRangeException from pack[level - 1].
        CreateLevelPack("2 tubes", 10);
        CreateLevelPack("3 tubes", 10);
        CreateLevelPack("4 tubes", 10);
        CreateLevelPack("5 tubes", 10);
        CreateLevelPack("6 tubes", 10);
        // 7 tubes gets ten empty levels, but only level 1 is filled below. Levels 2 to 10 stay
        // empty, and GenerateRandomlyItems on one of them produces zero items.
        CreateLevelPack("7 tubes", 10);
        // SuddenDeath gets five levels and no AddItem calls. SetItemsForSuddenDeath fills them by
        // copying another pack's level, so its target levels are 1 to 5.
        CreateLevelPack("SuddenDeath", 5);
        // Kids packs: 20 levels for kids 2 tubes and 10 for kids 3 tubes, and every one of them is
        // filled below.
        CreateLevelPack("kids 2 tubes", 20);
        CreateLevelPack("kids 3 tubes", 10);
		
		/// Level packs definitions ///
		AddItem("2 tubes", 1, 54);
		// 2 tubes level 1, stored at index 0, holds 25 entries counting item 54 just above; every
		// 2 tubes level holds 25. GenerateRandomlyItems draws only from the first N entries when a
		// level asks for N. So a count of 10 here always yields items 54, 236, 301, 62, 64, 66,
		// 70, 71, 76 and 77, shuffled, and never the rest.
		AddItem("2 tubes", 1, 236);
		AddItem("2 tubes", 1, 301);
		AddItem("2 tubes", 1, 62);
		AddItem("2 tubes", 1, 64);
		AddItem("2 tubes", 1, 66);
		AddItem("2 tubes", 1, 70);
		AddItem("2 tubes", 1, 71);
		AddItem("2 tubes", 1, 76);
		AddItem("2 tubes", 1, 77);
		AddItem("2 tubes", 1, 7);
		AddItem("2 tubes", 1, 79);
		AddItem("2 tubes", 1, 109);
		AddItem("2 tubes", 1, 134);
		AddItem("2 tubes", 1, 148);
		AddItem("2 tubes", 1, 304);
		AddItem("2 tubes", 1, 204);
		AddItem("2 tubes", 1, 230);
		AddItem("2 tubes", 1, 238);
		AddItem("2 tubes", 1, 267);
		AddItem("2 tubes", 1, 295);
		AddItem("2 tubes", 1, 310);
		AddItem("2 tubes", 1, 366);
		AddItem("2 tubes", 1, 371);
		AddItem("2 tubes", 1, 45);
		
		// Level 2, index 1: 25 entries. Items 79, 134 and 148 also sit in level 1. Each level
		// keeps its own list, so one path can appear in several levels and is drawn separately in
		// each.
		AddItem("2 tubes", 2, 55);
		AddItem("2 tubes", 2, 266);
		AddItem("2 tubes", 2, 79);
		AddItem("2 tubes", 2, 83);
		AddItem("2 tubes", 2, 408);
		AddItem("2 tubes", 2, 89);
		AddItem("2 tubes", 2, 92);
		AddItem("2 tubes", 2, 101);
		AddItem("2 tubes", 2, 129);
		AddItem("2 tubes", 2, 132);
		AddItem("2 tubes", 2, 134);
		AddItem("2 tubes", 2, 136);
		AddItem("2 tubes", 2, 137);
		AddItem("2 tubes", 2, 138);
		AddItem("2 tubes", 2, 139);
		AddItem("2 tubes", 2, 140);
		AddItem("2 tubes", 2, 142);
		AddItem("2 tubes", 2, 143);
		AddItem("2 tubes", 2, 146);
		AddItem("2 tubes", 2, 148);
		AddItem("2 tubes", 2, 149);
		AddItem("2 tubes", 2, 151);
		AddItem("2 tubes", 2, 152);
		AddItem("2 tubes", 2, 150);
		AddItem("2 tubes", 2, 154);

		// Level 3: 25 entries. A five-item draw would always return items 72, 165, 166, 213 and
		// 216, the first five listed. Moving a call up or down therefore changes what short draws
		// contain.
		AddItem("2 tubes", 3, 72);
		AddItem("2 tubes", 3, 165);
		AddItem("2 tubes", 3, 166);
		AddItem("2 tubes", 3, 213);
		AddItem("2 tubes", 3, 216);
		AddItem("2 tubes", 3, 218);
		AddItem("2 tubes", 3, 263);
		AddItem("2 tubes", 3, 283);
		AddItem("2 tubes", 3, 304);
		AddItem("2 tubes", 3, 305);
		AddItem("2 tubes", 3, 315);
		AddItem("2 tubes", 3, 317);
		AddItem("2 tubes", 3, 318);
		AddItem("2 tubes", 3, 327);
		AddItem("2 tubes", 3, 328);
		AddItem("2 tubes", 3, 341);
		AddItem("2 tubes", 3, 349);
		AddItem("2 tubes", 3, 350);
		AddItem("2 tubes", 3, 355);
		AddItem("2 tubes", 3, 357);
		AddItem("2 tubes", 3, 358);
		AddItem("2 tubes", 3, 371);
		AddItem("2 tubes", 3, 378);
		AddItem("2 tubes", 3, 386);
		AddItem("2 tubes", 3, 388);

		// Level 4: 25 entries. Item 236 is fourth here, second in level 1 and third in level 8, so
		// with a count of four or more it appears in all three levels.
		AddItem("2 tubes", 4, 53);
		AddItem("2 tubes", 4, 66);
		AddItem("2 tubes", 4, 83);
		AddItem("2 tubes", 4, 236);
		AddItem("2 tubes", 4, 327);
		AddItem("2 tubes", 4, 129);
		AddItem("2 tubes", 4, 131);
		AddItem("2 tubes", 4, 346);
		AddItem("2 tubes", 4, 181);
		AddItem("2 tubes", 4, 182);
		AddItem("2 tubes", 4, 184);
		AddItem("2 tubes", 4, 185);
		AddItem("2 tubes", 4, 186);
		AddItem("2 tubes", 4, 187);
		AddItem("2 tubes", 4, 188);
		AddItem("2 tubes", 4, 197);
		AddItem("2 tubes", 4, 207);
		AddItem("2 tubes", 4, 216);
		AddItem("2 tubes", 4, 217);
		AddItem("2 tubes", 4, 265);
		AddItem("2 tubes", 4, 266);
		AddItem("2 tubes", 4, 154);
		AddItem("2 tubes", 4, 308);
		AddItem("2 tubes", 4, 355);
		AddItem("2 tubes", 4, 383);
		
		// Level 5: 25 entries, not in numeric order; 29, 34, 37 and 3 sit among the 100s. The draw
		// uses position, not number, so sorting these calls would change which items a short draw
		// can use.
		AddItem("2 tubes", 5, 57);
		AddItem("2 tubes", 5, 99);
		AddItem("2 tubes", 5, 100);
		AddItem("2 tubes", 5, 29);
		AddItem("2 tubes", 5, 107);
		AddItem("2 tubes", 5, 108);
		AddItem("2 tubes", 5, 109);
		AddItem("2 tubes", 5, 111);
		AddItem("2 tubes", 5, 112);
		AddItem("2 tubes", 5, 113);
		AddItem("2 tubes", 5, 114);
		AddItem("2 tubes", 5, 34);
		AddItem("2 tubes", 5, 116);
		AddItem("2 tubes", 5, 117);
		AddItem("2 tubes", 5, 37);
		AddItem("2 tubes", 5, 43);
		AddItem("2 tubes", 5, 32);
		AddItem("2 tubes", 5, 121);
		AddItem("2 tubes", 5, 39);
		AddItem("2 tubes", 5, 123);
		AddItem("2 tubes", 5, 124);
		AddItem("2 tubes", 5, 125);
		AddItem("2 tubes", 5, 3);
		AddItem("2 tubes", 5, 42);
		AddItem("2 tubes", 5, 127);

		// Level 6: 25 entries. It shares items 99, 107, 116, 117 and 123 with level 5. Item 273
		// comes first, so it is drawn whenever the level asks for at least one item or uses the
		// whole list.
		AddItem("2 tubes", 6, 273);
		AddItem("2 tubes", 6, 99);
		AddItem("2 tubes", 6, 106);
		AddItem("2 tubes", 6, 107);
		AddItem("2 tubes", 6, 116);
		AddItem("2 tubes", 6, 117);
		AddItem("2 tubes", 6, 123);
		AddItem("2 tubes", 6, 130);
		AddItem("2 tubes", 6, 131);
		AddItem("2 tubes", 6, 156);
		AddItem("2 tubes", 6, 157);
		AddItem("2 tubes", 6, 171);
		AddItem("2 tubes", 6, 172);
		AddItem("2 tubes", 6, 179);
		AddItem("2 tubes", 6, 35);
		AddItem("2 tubes", 6, 201);
		AddItem("2 tubes", 6, 202);
		AddItem("2 tubes", 6, 203);
		AddItem("2 tubes", 6, 231);
		AddItem("2 tubes", 6, 269);
		AddItem("2 tubes", 6, 271);
		AddItem("2 tubes", 6, 274);
		AddItem("2 tubes", 6, 275);
		AddItem("2 tubes", 6, 300);
		AddItem("2 tubes", 6, 329);

		// Level 7: 25 entries. Item 77 opens this level and is tenth in level 1, so a ten-item
		// draw of either level contains it.
		AddItem("2 tubes", 7, 77);
		AddItem("2 tubes", 7, 78);
		AddItem("2 tubes", 7, 93);
		AddItem("2 tubes", 7, 154);
		AddItem("2 tubes", 7, 345);
		AddItem("2 tubes", 7, 82);
		AddItem("2 tubes", 7, 165);
		AddItem("2 tubes", 7, 168);
		AddItem("2 tubes", 7, 185);
		AddItem("2 tubes", 7, 187);
		AddItem("2 tubes", 7, 188);
		AddItem("2 tubes", 7, 207);
		AddItem("2 tubes", 7, 208);
		AddItem("2 tubes", 7, 217);
		AddItem("2 tubes", 7, 206);
		AddItem("2 tubes", 7, 265);
		AddItem("2 tubes", 7, 292);
		AddItem("2 tubes", 7, 303);
		AddItem("2 tubes", 7, 310);
		AddItem("2 tubes", 7, 21);
		AddItem("2 tubes", 7, 63);
		AddItem("2 tubes", 7, 325);
		AddItem("2 tubes", 7, 333);
		AddItem("2 tubes", 7, 343);
		AddItem("2 tubes", 7, 347);

		// Level 8: 19 calls here and six more after the gap, all appended to the same list for 25
		// entries.
		AddItem("2 tubes", 8, 2);
		AddItem("2 tubes", 8, 58);
		AddItem("2 tubes", 8, 236);
		AddItem("2 tubes", 8, 83);
		AddItem("2 tubes", 8, 84);
		AddItem("2 tubes", 8, 87);
		AddItem("2 tubes", 8, 89);
		AddItem("2 tubes", 8, 98);
		AddItem("2 tubes", 8, 102);
		AddItem("2 tubes", 8, 143);
		AddItem("2 tubes", 8, 190);
		AddItem("2 tubes", 8, 193);
		AddItem("2 tubes", 8, 130);
		AddItem("2 tubes", 8, 247);
		AddItem("2 tubes", 8, 249);
		AddItem("2 tubes", 8, 251);
		AddItem("2 tubes", 8, 263);
		AddItem("2 tubes", 8, 346);
		AddItem("2 tubes", 8, 372);

		// Positions 20 to 25 of level 8. They are drawn only when the level asks for 20 or more
		// items, or when a zero or negative count makes it use the whole list.
		AddItem("2 tubes", 8, 375);
		AddItem("2 tubes", 8, 383);
		AddItem("2 tubes", 8, 395);
		AddItem("2 tubes", 8, 396);
		AddItem("2 tubes", 8, 393);
		AddItem("2 tubes", 8, 398);

		// Level 9: 25 entries. Items 393 and 395 are also among level 8's last six, and item 408
		// also appears in level 2.
		AddItem("2 tubes", 9, 52);
		AddItem("2 tubes", 9, 74);
		AddItem("2 tubes", 9, 97);
		AddItem("2 tubes", 9, 166);
		AddItem("2 tubes", 9, 167);
		AddItem("2 tubes", 9, 168);
		AddItem("2 tubes", 9, 369);
		AddItem("2 tubes", 9, 182);
		AddItem("2 tubes", 9, 193);
		AddItem("2 tubes", 9, 218);
		AddItem("2 tubes", 9, 253);
		AddItem("2 tubes", 9, 255);
		AddItem("2 tubes", 9, 278);
		AddItem("2 tubes", 9, 279);
		AddItem("2 tubes", 9, 283);
		AddItem("2 tubes", 9, 303);
		AddItem("2 tubes", 9, 315);
		AddItem("2 tubes", 9, 385);
		AddItem("2 tubes", 9, 395);
		AddItem("2 tubes", 9, 393);
		AddItem("2 tubes", 9, 407);
		AddItem("2 tubes", 9, 408);
		AddItem("2 tubes", 9, 410);
		AddItem("2 tubes", 9, 411);
		AddItem("2 tubes", 9, 413);

		// Level 10, index 9, the last level CreateLevelPack made for this pack: 25 entries. It
		// opens with items 62, 64 and 66, which are also fourth to sixth in level 1.
		AddItem("2 tubes", 10, 62);
		AddItem("2 tubes", 10, 64);
		AddItem("2 tubes", 10, 66);
		AddItem("2 tubes", 10, 98);
		AddItem("2 tubes", 10, 191);
		AddItem("2 tubes", 10, 217);
		AddItem("2 tubes", 10, 245);
		AddItem("2 tubes", 10, 247);
		AddItem("2 tubes", 10, 249);
		AddItem("2 tubes", 10, 260);
		AddItem("2 tubes", 10, 357);
		AddItem("2 tubes", 10, 268);
		AddItem("2 tubes", 10, 340);
		AddItem("2 tubes", 10, 359);
		AddItem("2 tubes", 10, 360);
		AddItem("2 tubes", 10, 190);
		AddItem("2 tubes", 10, 362);
		AddItem("2 tubes", 10, 363);
		AddItem("2 tubes", 10, 364);
		AddItem("2 tubes", 10, 366);
		AddItem("2 tubes", 10, 369);
		AddItem("2 tubes", 10, 370);
		AddItem("2 tubes", 10, 159);
		AddItem("2 tubes", 10, 372);
		// This call closes 2 tubes at 10 levels of 25 entries, so GetLevelPackItemsCount returns
		// 250 for it.
		AddItem("2 tubes", 10, 346);
		
		
		// 3 tubes level 1. The pack's levels hold 30 entries each, except levels 4 and 6 with 29,
		// so the pack totals 298. A five-item draw of this level always returns items 10, 20, 38,
		// 50 and 56.
		AddItem("3 tubes", 1, 10);
		AddItem("3 tubes", 1, 20);
		AddItem("3 tubes", 1, 38);
		AddItem("3 tubes", 1, 50);
		AddItem("3 tubes", 1, 56);
		AddItem("3 tubes", 1, 87);
		AddItem("3 tubes", 1, 90);
		AddItem("3 tubes", 1, 94);
		AddItem("3 tubes", 1, 95);
		AddItem("3 tubes", 1, 276);
		AddItem("3 tubes", 1, 163);
		AddItem("3 tubes", 1, 171);
		AddItem("3 tubes", 1, 373);
		AddItem("3 tubes", 1, 189);
		AddItem("3 tubes", 1, 240);
		AddItem("3 tubes", 1, 245);
		AddItem("3 tubes", 1, 44);
		AddItem("3 tubes", 1, 248);
		AddItem("3 tubes", 1, 252);
		AddItem("3 tubes", 1, 254);
		AddItem("3 tubes", 1, 112);
		AddItem("3 tubes", 1, 12);
		AddItem("3 tubes", 1, 277);
		AddItem("3 tubes", 1, 307);
		
		// Positions 25 to 30 of level 1, items 316 to 407. A draw of 24 items or fewer never
		// reaches them.
		AddItem("3 tubes", 1, 316);
		AddItem("3 tubes", 1, 323);
		AddItem("3 tubes", 1, 374);
		AddItem("3 tubes", 1, 401);
		AddItem("3 tubes", 1, 402);
		AddItem("3 tubes", 1, 407);
		
		// Level 2: 30 entries in one run. Item 50 leads here and is fourth in level 1.
		AddItem("3 tubes", 2, 50);
		AddItem("3 tubes", 2, 217);
		AddItem("3 tubes", 2, 102);
		AddItem("3 tubes", 2, 114);
		AddItem("3 tubes", 2, 116);
		AddItem("3 tubes", 2, 124);
		AddItem("3 tubes", 2, 43);
		AddItem("3 tubes", 2, 170);
		AddItem("3 tubes", 2, 173);
		AddItem("3 tubes", 2, 174);
		AddItem("3 tubes", 2, 175);
		AddItem("3 tubes", 2, 178);
		AddItem("3 tubes", 2, 181);
		AddItem("3 tubes", 2, 182);
		AddItem("3 tubes", 2, 184);
		AddItem("3 tubes", 2, 185);
		AddItem("3 tubes", 2, 186);
		AddItem("3 tubes", 2, 188);
		AddItem("3 tubes", 2, 189);
		AddItem("3 tubes", 2, 232);
		AddItem("3 tubes", 2, 239);
		AddItem("3 tubes", 2, 256);
		AddItem("3 tubes", 2, 273);
		AddItem("3 tubes", 2, 312);
		AddItem("3 tubes", 2, 320);
		AddItem("3 tubes", 2, 322);
		AddItem("3 tubes", 2, 324);
		AddItem("3 tubes", 2, 352);
		AddItem("3 tubes", 2, 355);
		AddItem("3 tubes", 2, 370);
		
		// Level 3: 30 entries. Item 177 is last, at position 30, so it is drawn only when the
		// level uses all 30.
		AddItem("3 tubes", 3, 40);
		AddItem("3 tubes", 3, 4);
		AddItem("3 tubes", 3, 17);
		AddItem("3 tubes", 3, 55);
		AddItem("3 tubes", 3, 301);
		AddItem("3 tubes", 3, 71);
		AddItem("3 tubes", 3, 76);
		AddItem("3 tubes", 3, 77);
		AddItem("3 tubes", 3, 79);
		AddItem("3 tubes", 3, 80);
		AddItem("3 tubes", 3, 81);
		AddItem("3 tubes", 3, 85);
		AddItem("3 tubes", 3, 348);
		AddItem("3 tubes", 3, 92);
		AddItem("3 tubes", 3, 148);
		AddItem("3 tubes", 3, 149);
		AddItem("3 tubes", 3, 157);
		AddItem("3 tubes", 3, 280);
		AddItem("3 tubes", 3, 165);
		AddItem("3 tubes", 3, 173);
		AddItem("3 tubes", 3, 176);
		AddItem("3 tubes", 3, 291);
		AddItem("3 tubes", 3, 188);
		AddItem("3 tubes", 3, 205);
		AddItem("3 tubes", 3, 209);
		AddItem("3 tubes", 3, 210);
		AddItem("3 tubes", 3, 220);
		AddItem("3 tubes", 3, 265);
		AddItem("3 tubes", 3, 284);
		AddItem("3 tubes", 3, 177);
		
		// Level 4 holds 29 entries, one fewer than its neighbours. A requested count of 30 or more
		// is cut to 29 by the Mathf.Min in GenerateRandomlyItems.
		AddItem("3 tubes", 4, 174);
		AddItem("3 tubes", 4, 7);
		AddItem("3 tubes", 4, 60);
		AddItem("3 tubes", 4, 87);
		AddItem("3 tubes", 4, 90);
		AddItem("3 tubes", 4, 138);
		AddItem("3 tubes", 4, 181);
		AddItem("3 tubes", 4, 183);
		AddItem("3 tubes", 4, 196);
		AddItem("3 tubes", 4, 208);
		AddItem("3 tubes", 4, 212);
		AddItem("3 tubes", 4, 224);
		AddItem("3 tubes", 4, 83);
		AddItem("3 tubes", 4, 232);
		AddItem("3 tubes", 4, 253);
		AddItem("3 tubes", 4, 258);
		AddItem("3 tubes", 4, 286);
		AddItem("3 tubes", 4, 287);
		AddItem("3 tubes", 4, 289);
		AddItem("3 tubes", 4, 290);
		AddItem("3 tubes", 4, 358);
		AddItem("3 tubes", 4, 295);
		AddItem("3 tubes", 4, 303);
		AddItem("3 tubes", 4, 316);
		AddItem("3 tubes", 4, 318);
		AddItem("3 tubes", 4, 383);
		AddItem("3 tubes", 4, 389);
		AddItem("3 tubes", 4, 15);
		AddItem("3 tubes", 4, 396);
		
		// Level 5: 25 calls here and five more after the gap, 30 entries in all.
		AddItem("3 tubes", 5, 6);
		AddItem("3 tubes", 5, 69);
		AddItem("3 tubes", 5, 79);
		AddItem("3 tubes", 5, 83);
		AddItem("3 tubes", 5, 84);
		AddItem("3 tubes", 5, 89);
		AddItem("3 tubes", 5, 144);
		AddItem("3 tubes", 5, 149);
		AddItem("3 tubes", 5, 151);
		AddItem("3 tubes", 5, 152);
		AddItem("3 tubes", 5, 154);
		AddItem("3 tubes", 5, 356);
		AddItem("3 tubes", 5, 203);
		AddItem("3 tubes", 5, 204);
		AddItem("3 tubes", 5, 205);
		AddItem("3 tubes", 5, 207);
		AddItem("3 tubes", 5, 146);
		AddItem("3 tubes", 5, 220);
		AddItem("3 tubes", 5, 269);
		AddItem("3 tubes", 5, 278);
		AddItem("3 tubes", 5, 351);
		AddItem("3 tubes", 5, 374);
		AddItem("3 tubes", 5, 375);
		AddItem("3 tubes", 5, 383);
		AddItem("3 tubes", 5, 398);
		
		// Positions 26 to 30 of level 5: items 408 and 410 to 413. They appear only in draws of 26
		// items or more, or when the whole list is used.
		AddItem("3 tubes", 5, 408);
		AddItem("3 tubes", 5, 410);
		AddItem("3 tubes", 5, 411);
		AddItem("3 tubes", 5, 412);
		AddItem("3 tubes", 5, 413);

		// Level 6 holds 29 entries and opens with items 22 to 28 in order, so a seven-item draw
		// uses exactly those seven.
		AddItem("3 tubes", 6, 22);
		AddItem("3 tubes", 6, 23);
		AddItem("3 tubes", 6, 24);
		AddItem("3 tubes", 6, 25);
		AddItem("3 tubes", 6, 26);
		AddItem("3 tubes", 6, 27);
		AddItem("3 tubes", 6, 28);
		AddItem("3 tubes", 6, 33);
		AddItem("3 tubes", 6, 44);
		AddItem("3 tubes", 6, 65);
		AddItem("3 tubes", 6, 73);
		AddItem("3 tubes", 6, 170);
		AddItem("3 tubes", 6, 45);
		AddItem("3 tubes", 6, 319);
		AddItem("3 tubes", 6, 331);
		AddItem("3 tubes", 6, 337);
		AddItem("3 tubes", 6, 340);
		AddItem("3 tubes", 6, 342);
		AddItem("3 tubes", 6, 344);
		AddItem("3 tubes", 6, 359);
		AddItem("3 tubes", 6, 361);
		AddItem("3 tubes", 6, 363);
		AddItem("3 tubes", 6, 364);
		AddItem("3 tubes", 6, 366);
		AddItem("3 tubes", 6, 377);
		AddItem("3 tubes", 6, 382);
		AddItem("3 tubes", 6, 397);
		AddItem("3 tubes", 6, 402);
		AddItem("3 tubes", 6, 407);

		// Level 7: 19 entries before the gap and 11 after, 30 in all.
		AddItem("3 tubes", 7, 44);
		AddItem("3 tubes", 7, 49);
		AddItem("3 tubes", 7, 82);
		AddItem("3 tubes", 7, 325);
		AddItem("3 tubes", 7, 245);
		AddItem("3 tubes", 7, 59);
		AddItem("3 tubes", 7, 73);
		AddItem("3 tubes", 7, 252);
		AddItem("3 tubes", 7, 253);
		AddItem("3 tubes", 7, 256);
		AddItem("3 tubes", 7, 259);
		AddItem("3 tubes", 7, 260);
		AddItem("3 tubes", 7, 261);
		AddItem("3 tubes", 7, 263);
		AddItem("3 tubes", 7, 264);
		AddItem("3 tubes", 7, 268);
		AddItem("3 tubes", 7, 319);
		AddItem("3 tubes", 7, 341);
		AddItem("3 tubes", 7, 324);
		
		// Positions 20 to 30 of level 7, starting with item 347. A 19-item draw stops just before
		// them.
		AddItem("3 tubes", 7, 347);
		AddItem("3 tubes", 7, 333);
		AddItem("3 tubes", 7, 350);
		AddItem("3 tubes", 7, 318);
		AddItem("3 tubes", 7, 357);
		AddItem("3 tubes", 7, 358);
		AddItem("3 tubes", 7, 365);
		AddItem("3 tubes", 7, 340);
		AddItem("3 tubes", 7, 382);
		AddItem("3 tubes", 7, 262);
		AddItem("3 tubes", 7, 405);

		// Level 8: 16 entries here and 14 more after the gap, 30 in all.
		AddItem("3 tubes", 8, 140);
		AddItem("3 tubes", 8, 178);
		AddItem("3 tubes", 8, 157);
		AddItem("3 tubes", 8, 185);
		AddItem("3 tubes", 8, 186);
		AddItem("3 tubes", 8, 345);
		AddItem("3 tubes", 8, 188);
		AddItem("3 tubes", 8, 189);
		AddItem("3 tubes", 8, 201);
		AddItem("3 tubes", 8, 202);
		AddItem("3 tubes", 8, 212);
		AddItem("3 tubes", 8, 217);
		AddItem("3 tubes", 8, 181);
		AddItem("3 tubes", 8, 265);
		AddItem("3 tubes", 8, 266);
		AddItem("3 tubes", 8, 317);
		
		
		// Positions 17 to 30 of level 8, from item 283 on.
		AddItem("3 tubes", 8, 283);
		AddItem("3 tubes", 8, 296);
		AddItem("3 tubes", 8, 297);
		AddItem("3 tubes", 8, 298);
		AddItem("3 tubes", 8, 301);
		AddItem("3 tubes", 8, 306);
		AddItem("3 tubes", 8, 307);
		AddItem("3 tubes", 8, 309);
		AddItem("3 tubes", 8, 311);
		AddItem("3 tubes", 8, 312);
		AddItem("3 tubes", 8, 315);
		AddItem("3 tubes", 8, 292);
		AddItem("3 tubes", 8, 328);
		AddItem("3 tubes", 8, 333);

		// Level 9: 30 entries in one run, starting with items 52, 64 and 65.
		AddItem("3 tubes", 9, 52);
		AddItem("3 tubes", 9, 64);
		AddItem("3 tubes", 9, 65);
		AddItem("3 tubes", 9, 73);
		AddItem("3 tubes", 9, 89);
		AddItem("3 tubes", 9, 91);
		AddItem("3 tubes", 9, 44);
		AddItem("3 tubes", 9, 163);
		AddItem("3 tubes", 9, 190);
		AddItem("3 tubes", 9, 224);
		AddItem("3 tubes", 9, 233);
		AddItem("3 tubes", 9, 248);
		AddItem("3 tubes", 9, 249);
		AddItem("3 tubes", 9, 251);
		AddItem("3 tubes", 9, 252);
		AddItem("3 tubes", 9, 256);
		AddItem("3 tubes", 9, 257);
		AddItem("3 tubes", 9, 259);
		AddItem("3 tubes", 9, 261);
		AddItem("3 tubes", 9, 268);
		AddItem("3 tubes", 9, 49);
		AddItem("3 tubes", 9, 278);
		AddItem("3 tubes", 9, 294);
		AddItem("3 tubes", 9, 333);
		AddItem("3 tubes", 9, 347);
		AddItem("3 tubes", 9, 357);
		AddItem("3 tubes", 9, 365);
		AddItem("3 tubes", 9, 369);
		AddItem("3 tubes", 9, 247);
		AddItem("3 tubes", 9, 382);

		// Level 10: 30 entries, the last 3 tubes level. Its final entry, item 398, is reached only
		// by a full draw.
		AddItem("3 tubes", 10, 136);
		AddItem("3 tubes", 10, 68);
		AddItem("3 tubes", 10, 69);
		AddItem("3 tubes", 10, 129);
		AddItem("3 tubes", 10, 266);
		AddItem("3 tubes", 10, 61);
		AddItem("3 tubes", 10, 195);
		AddItem("3 tubes", 10, 190);
		AddItem("3 tubes", 10, 191);
		AddItem("3 tubes", 10, 8);
		AddItem("3 tubes", 10, 373);
		AddItem("3 tubes", 10, 198);
		AddItem("3 tubes", 10, 281);
		AddItem("3 tubes", 10, 67);
		AddItem("3 tubes", 10, 202);
		AddItem("3 tubes", 10, 203);
		AddItem("3 tubes", 10, 204);
		AddItem("3 tubes", 10, 205);
		AddItem("3 tubes", 10, 207);
		AddItem("3 tubes", 10, 321);
		AddItem("3 tubes", 10, 246);
		AddItem("3 tubes", 10, 13);
		AddItem("3 tubes", 10, 302);
		AddItem("3 tubes", 10, 258);
		AddItem("3 tubes", 10, 320);
		AddItem("3 tubes", 10, 332);
		AddItem("3 tubes", 10, 130);
		AddItem("3 tubes", 10, 351);
		AddItem("3 tubes", 10, 206);
		AddItem("3 tubes", 10, 398);

		// 4 tubes: every level holds 35 entries, 350 for the pack. Level 1 has 17 entries here and
		// 18 after the gap.
		AddItem("4 tubes", 1, 36);
		AddItem("4 tubes", 1, 57);
		AddItem("4 tubes", 1, 51);
		AddItem("4 tubes", 1, 68);
		AddItem("4 tubes", 1, 77);
		AddItem("4 tubes", 1, 79);
		AddItem("4 tubes", 1, 85);
		AddItem("4 tubes", 1, 95);
		AddItem("4 tubes", 1, 102);
		AddItem("4 tubes", 1, 110);
		AddItem("4 tubes", 1, 158);
		AddItem("4 tubes", 1, 117);
		AddItem("4 tubes", 1, 177);
		AddItem("4 tubes", 1, 188);
		AddItem("4 tubes", 1, 209);
		AddItem("4 tubes", 1, 210);
		AddItem("4 tubes", 1, 59);
		
		// Positions 18 to 35 of level 1, from item 212 on. A 17-item draw stops at item 59, just
		// above.
		AddItem("4 tubes", 1, 212);
		AddItem("4 tubes", 1, 160);
		AddItem("4 tubes", 1, 218);
		AddItem("4 tubes", 1, 221);
		AddItem("4 tubes", 1, 389);
		AddItem("4 tubes", 1, 13);
		AddItem("4 tubes", 1, 225);
		AddItem("4 tubes", 1, 287);
		AddItem("4 tubes", 1, 230);
		AddItem("4 tubes", 1, 145);
		AddItem("4 tubes", 1, 100);
		AddItem("4 tubes", 1, 265);
		AddItem("4 tubes", 1, 266);
		AddItem("4 tubes", 1, 272);
		AddItem("4 tubes", 1, 278);
		AddItem("4 tubes", 1, 15);
		AddItem("4 tubes", 1, 327);
		AddItem("4 tubes", 1, 367);

		// Level 2: 35 entries in one run, led by items 236, 139 and 90.
		AddItem("4 tubes", 2, 236);
		AddItem("4 tubes", 2, 139);
		AddItem("4 tubes", 2, 90);
		AddItem("4 tubes", 2, 91);
		AddItem("4 tubes", 2, 25);
		AddItem("4 tubes", 2, 64);
		AddItem("4 tubes", 2, 163);
		AddItem("4 tubes", 2, 191);
		AddItem("4 tubes", 2, 19);
		AddItem("4 tubes", 2, 231);
		AddItem("4 tubes", 2, 232);
		AddItem("4 tubes", 2, 233);
		AddItem("4 tubes", 2, 234);
		AddItem("4 tubes", 2, 240);
		AddItem("4 tubes", 2, 245);
		AddItem("4 tubes", 2, 357);
		AddItem("4 tubes", 2, 247);
		AddItem("4 tubes", 2, 248);
		AddItem("4 tubes", 2, 98);
		AddItem("4 tubes", 2, 251);
		AddItem("4 tubes", 2, 252);
		AddItem("4 tubes", 2, 253);
		AddItem("4 tubes", 2, 254);
		AddItem("4 tubes", 2, 256);
		AddItem("4 tubes", 2, 257);
		AddItem("4 tubes", 2, 258);
		AddItem("4 tubes", 2, 260);
		AddItem("4 tubes", 2, 261);
		AddItem("4 tubes", 2, 262);
		AddItem("4 tubes", 2, 263);
		AddItem("4 tubes", 2, 264);
		AddItem("4 tubes", 2, 279);
		AddItem("4 tubes", 2, 346);
		AddItem("4 tubes", 2, 372);
		AddItem("4 tubes", 2, 374);

		// Level 3: 35 entries. Item 3 leads this level and also levels 4, 5 and 10 of this pack,
		// so it is drawn in each of them whenever they ask for at least one item.
		AddItem("4 tubes", 3, 3);
		AddItem("4 tubes", 3, 6);
		AddItem("4 tubes", 3, 54);
		AddItem("4 tubes", 3, 10);
		AddItem("4 tubes", 3, 11);
		AddItem("4 tubes", 3, 21);
		AddItem("4 tubes", 3, 36);
		AddItem("4 tubes", 3, 37);
		AddItem("4 tubes", 3, 45);
		AddItem("4 tubes", 3, 47);
		AddItem("4 tubes", 3, 48);
		AddItem("4 tubes", 3, 50);
		AddItem("4 tubes", 3, 104);
		AddItem("4 tubes", 3, 43);
		AddItem("4 tubes", 3, 127);
		AddItem("4 tubes", 3, 133);
		AddItem("4 tubes", 3, 134);
		AddItem("4 tubes", 3, 159);
		AddItem("4 tubes", 3, 122);
		AddItem("4 tubes", 3, 226);
		AddItem("4 tubes", 3, 206);
		AddItem("4 tubes", 3, 208);
		AddItem("4 tubes", 3, 272);
		AddItem("4 tubes", 3, 273);
		AddItem("4 tubes", 3, 274);
		AddItem("4 tubes", 3, 275);
		AddItem("4 tubes", 3, 172);
		AddItem("4 tubes", 3, 320);
		AddItem("4 tubes", 3, 321);
		AddItem("4 tubes", 3, 329);
		AddItem("4 tubes", 3, 332);
		AddItem("4 tubes", 3, 345);
		AddItem("4 tubes", 3, 352);
		AddItem("4 tubes", 3, 395);
		AddItem("4 tubes", 3, 411);

		// Level 4: 28 entries before the gap and seven after.
		AddItem("4 tubes", 4, 3);
		AddItem("4 tubes", 4, 34);
		AddItem("4 tubes", 4, 35);
		AddItem("4 tubes", 4, 51);
		AddItem("4 tubes", 4, 58);
		AddItem("4 tubes", 4, 66);
		AddItem("4 tubes", 4, 72);
		AddItem("4 tubes", 4, 113);
		AddItem("4 tubes", 4, 127);
		AddItem("4 tubes", 4, 178);
		AddItem("4 tubes", 4, 184);
		AddItem("4 tubes", 4, 186);
		AddItem("4 tubes", 4, 188);
		AddItem("4 tubes", 4, 189);
		AddItem("4 tubes", 4, 212);
		AddItem("4 tubes", 4, 213);
		AddItem("4 tubes", 4, 218);
		AddItem("4 tubes", 4, 230);
		AddItem("4 tubes", 4, 233);
		AddItem("4 tubes", 4, 265);
		AddItem("4 tubes", 4, 268);
		AddItem("4 tubes", 4, 283);
		AddItem("4 tubes", 4, 291);
		AddItem("4 tubes", 4, 295);
		AddItem("4 tubes", 4, 296);
		AddItem("4 tubes", 4, 297);
		AddItem("4 tubes", 4, 298);
		AddItem("4 tubes", 4, 181);
		
		// Positions 29 to 35 of level 4: items 300, 303, 305, 154, 315, 346 and 395.
		AddItem("4 tubes", 4, 300);
		AddItem("4 tubes", 4, 303);
		AddItem("4 tubes", 4, 305);
		AddItem("4 tubes", 4, 154);
		AddItem("4 tubes", 4, 315);
		AddItem("4 tubes", 4, 346);
		AddItem("4 tubes", 4, 395);
		
		// Level 5 opens with only four entries before the gap, items 3, 41, 14 and 48, so a
		// four-item draw returns exactly these.
		AddItem("4 tubes", 5, 3);
		AddItem("4 tubes", 5, 41);
		AddItem("4 tubes", 5, 14);
		AddItem("4 tubes", 5, 48);
		
		
		// Positions 5 to 35 of level 5, continuing the same list.
		AddItem("4 tubes", 5, 52);
		AddItem("4 tubes", 5, 53);
		AddItem("4 tubes", 5, 54);
		AddItem("4 tubes", 5, 55);
		AddItem("4 tubes", 5, 88);
		AddItem("4 tubes", 5, 193);
		AddItem("4 tubes", 5, 196);
		AddItem("4 tubes", 5, 378);
		AddItem("4 tubes", 5, 229);
		AddItem("4 tubes", 5, 234);
		AddItem("4 tubes", 5, 241);
		AddItem("4 tubes", 5, 244);
		AddItem("4 tubes", 5, 255);
		AddItem("4 tubes", 5, 277);
		AddItem("4 tubes", 5, 281);
		AddItem("4 tubes", 5, 290);
		AddItem("4 tubes", 5, 291);
		AddItem("4 tubes", 5, 319);
		AddItem("4 tubes", 5, 328);
		AddItem("4 tubes", 5, 329);
		AddItem("4 tubes", 5, 356);
		AddItem("4 tubes", 5, 368);
		AddItem("4 tubes", 5, 370);
		AddItem("4 tubes", 5, 375);
		AddItem("4 tubes", 5, 379);
		AddItem("4 tubes", 5, 380);
		AddItem("4 tubes", 5, 382);
		AddItem("4 tubes", 5, 156);
		AddItem("4 tubes", 5, 384);
		AddItem("4 tubes", 5, 397);
		AddItem("4 tubes", 5, 7);

		// Level 6: seven entries here, then 28 after the gap.
		AddItem("4 tubes", 6, 2);
		AddItem("4 tubes", 6, 18);
		AddItem("4 tubes", 6, 20);
		AddItem("4 tubes", 6, 26);
		AddItem("4 tubes", 6, 28);
		AddItem("4 tubes", 6, 1);
		AddItem("4 tubes", 6, 33);
		
		// Positions 8 to 35 of level 6, from item 52 on.
		AddItem("4 tubes", 6, 52);
		AddItem("4 tubes", 6, 88);
		AddItem("4 tubes", 6, 114);
		AddItem("4 tubes", 6, 201);
		AddItem("4 tubes", 6, 202);
		AddItem("4 tubes", 6, 220);
		AddItem("4 tubes", 6, 225);
		AddItem("4 tubes", 6, 226);
		AddItem("4 tubes", 6, 238);
		AddItem("4 tubes", 6, 240);
		AddItem("4 tubes", 6, 24);
		AddItem("4 tubes", 6, 254);
		AddItem("4 tubes", 6, 278);
		AddItem("4 tubes", 6, 295);
		AddItem("4 tubes", 6, 311);
		AddItem("4 tubes", 6, 327);
		AddItem("4 tubes", 6, 330);
		AddItem("4 tubes", 6, 332);
		AddItem("4 tubes", 6, 337);
		AddItem("4 tubes", 6, 351);
		AddItem("4 tubes", 6, 402);
		AddItem("4 tubes", 6, 360);
		AddItem("4 tubes", 6, 362);
		AddItem("4 tubes", 6, 363);
		AddItem("4 tubes", 6, 364);
		AddItem("4 tubes", 6, 377);
		AddItem("4 tubes", 6, 19);
		AddItem("4 tubes", 6, 400);

		// Level 7: 24 entries, then short runs of three, one, one, two and four. They still form
		// one list of 35.
		AddItem("4 tubes", 7, 212);
		AddItem("4 tubes", 7, 95);
		AddItem("4 tubes", 7, 14);
		AddItem("4 tubes", 7, 277);
		AddItem("4 tubes", 7, 16);
		AddItem("4 tubes", 7, 117);
		AddItem("4 tubes", 7, 160);
		AddItem("4 tubes", 7, 122);
		AddItem("4 tubes", 7, 169);
		AddItem("4 tubes", 7, 173);
		AddItem("4 tubes", 7, 176);
		AddItem("4 tubes", 7, 118);
		AddItem("4 tubes", 7, 209);
		AddItem("4 tubes", 7, 35);
		AddItem("4 tubes", 7, 265);
		AddItem("4 tubes", 7, 96);
		AddItem("4 tubes", 7, 224);
		AddItem("4 tubes", 7, 231);
		AddItem("4 tubes", 7, 295);
		AddItem("4 tubes", 7, 256);
		AddItem("4 tubes", 7, 5);
		AddItem("4 tubes", 7, 285);
		AddItem("4 tubes", 7, 286);
		AddItem("4 tubes", 7, 287);
		
		// Positions 25 to 27 of level 7. Each later run continues the count, ending with item 411
		// at position 35.
		AddItem("4 tubes", 7, 155);
		AddItem("4 tubes", 7, 289);
		AddItem("4 tubes", 7, 294);

		AddItem("4 tubes", 7, 317);

		AddItem("4 tubes", 7, 347);

		AddItem("4 tubes", 7, 355);
		AddItem("4 tubes", 7, 357);

		AddItem("4 tubes", 7, 358);
		AddItem("4 tubes", 7, 365);
		AddItem("4 tubes", 7, 368);
		AddItem("4 tubes", 7, 411);

		// Level 8: runs of 10, 4, 8 and 13 entries, 35 in all. The gaps do not split the level.
		AddItem("4 tubes", 8, 19);
		AddItem("4 tubes", 8, 34);
		AddItem("4 tubes", 8, 35);
		AddItem("4 tubes", 8, 36);
		AddItem("4 tubes", 8, 37);
		AddItem("4 tubes", 8, 38);
		AddItem("4 tubes", 8, 39);
		AddItem("4 tubes", 8, 124);
		AddItem("4 tubes", 8, 43);
		AddItem("4 tubes", 8, 58);
		
		AddItem("4 tubes", 8, 72);
		AddItem("4 tubes", 8, 74);
		AddItem("4 tubes", 8, 76);
		AddItem("4 tubes", 8, 32);
		
		AddItem("4 tubes", 8, 84);
		AddItem("4 tubes", 8, 86);
		AddItem("4 tubes", 8, 89);
		AddItem("4 tubes", 8, 105);
		AddItem("4 tubes", 8, 113);
		AddItem("4 tubes", 8, 118);
		AddItem("4 tubes", 8, 132);
		AddItem("4 tubes", 8, 146);
		
		// Positions 23 to 35 of level 8, ending with items 408 and 409.
		AddItem("4 tubes", 8, 148);
		AddItem("4 tubes", 8, 150);
		AddItem("4 tubes", 8, 151);
		AddItem("4 tubes", 8, 152);
		AddItem("4 tubes", 8, 158);
		AddItem("4 tubes", 8, 167);
		AddItem("4 tubes", 8, 177);
		AddItem("4 tubes", 8, 183);
		AddItem("4 tubes", 8, 8);
		AddItem("4 tubes", 8, 261);
		AddItem("4 tubes", 8, 380);
		AddItem("4 tubes", 8, 408);
		AddItem("4 tubes", 8, 409);

		// Level 9: 21 entries here, then 14 after the gap.
		AddItem("4 tubes", 9, 16);
		AddItem("4 tubes", 9, 21);
		AddItem("4 tubes", 9, 38);
		AddItem("4 tubes", 9, 41);
		AddItem("4 tubes", 9, 47);
		AddItem("4 tubes", 9, 53);
		AddItem("4 tubes", 9, 69);
		AddItem("4 tubes", 9, 81);
		AddItem("4 tubes", 9, 94);
		AddItem("4 tubes", 9, 97);
		AddItem("4 tubes", 9, 218);
		AddItem("4 tubes", 9, 101);
		AddItem("4 tubes", 9, 108);
		AddItem("4 tubes", 9, 179);
		AddItem("4 tubes", 9, 118);
		AddItem("4 tubes", 9, 135);
		AddItem("4 tubes", 9, 200);
		AddItem("4 tubes", 9, 204);
		AddItem("4 tubes", 9, 205);
		AddItem("4 tubes", 9, 207);
		AddItem("4 tubes", 9, 211);
		
		// Positions 22 to 35 of level 9, from item 236 on.
		AddItem("4 tubes", 9, 236);
		AddItem("4 tubes", 9, 239);
		AddItem("4 tubes", 9, 246);
		AddItem("4 tubes", 9, 247);
		AddItem("4 tubes", 9, 255);
		AddItem("4 tubes", 9, 159);
		AddItem("4 tubes", 9, 260);
		AddItem("4 tubes", 9, 279);
		AddItem("4 tubes", 9, 280);
		AddItem("4 tubes", 9, 286);
		AddItem("4 tubes", 9, 60);
		AddItem("4 tubes", 9, 346);
		AddItem("4 tubes", 9, 372);
		AddItem("4 tubes", 9, 388);

		// Level 10: 29 entries, then runs of two and four, 35 in all.
		AddItem("4 tubes", 10, 3);
		AddItem("4 tubes", 10, 12);
		AddItem("4 tubes", 10, 111);
		AddItem("4 tubes", 10, 46);
		AddItem("4 tubes", 10, 47);
		AddItem("4 tubes", 10, 68);
		AddItem("4 tubes", 10, 393);
		AddItem("4 tubes", 10, 105);
		AddItem("4 tubes", 10, 84);
		AddItem("4 tubes", 10, 74);
		AddItem("4 tubes", 10, 94);
		AddItem("4 tubes", 10, 104);
		AddItem("4 tubes", 10, 88);
		AddItem("4 tubes", 10, 166);
		AddItem("4 tubes", 10, 167);
		AddItem("4 tubes", 10, 190);
		AddItem("4 tubes", 10, 198);
		AddItem("4 tubes", 10, 266);
		AddItem("4 tubes", 10, 61);
		AddItem("4 tubes", 10, 201);
		AddItem("4 tubes", 10, 203);
		AddItem("4 tubes", 10, 75);
		AddItem("4 tubes", 10, 97);
		AddItem("4 tubes", 10, 411);
		AddItem("4 tubes", 10, 127);
		AddItem("4 tubes", 10, 52);
		AddItem("4 tubes", 10, 278);
		AddItem("4 tubes", 10, 365);
		AddItem("4 tubes", 10, 385);
		
		AddItem("4 tubes", 10, 387);
		AddItem("4 tubes", 10, 389);
		
		// Positions 32 to 35 of level 10, the last 4 tubes entries: items 395, 396, 409 and 412.
		AddItem("4 tubes", 10, 395);
		AddItem("4 tubes", 10, 396);
		AddItem("4 tubes", 10, 409);
		AddItem("4 tubes", 10, 412);
		
		// 5 tubes: every level holds 40 entries, 400 for the pack. Level 1 is one run of 40,
		// starting with items 42, 43 and 131.
		AddItem("5 tubes", 1, 42);
		AddItem("5 tubes", 1, 43);
		AddItem("5 tubes", 1, 131);
		AddItem("5 tubes", 1, 70);
		AddItem("5 tubes", 1, 73);
		AddItem("5 tubes", 1, 99);
		AddItem("5 tubes", 1, 103);
		AddItem("5 tubes", 1, 39);
		AddItem("5 tubes", 1, 107);
		AddItem("5 tubes", 1, 108);
		AddItem("5 tubes", 1, 124);
		AddItem("5 tubes", 1, 110);
		AddItem("5 tubes", 1, 111);
		AddItem("5 tubes", 1, 112);
		AddItem("5 tubes", 1, 113);
		AddItem("5 tubes", 1, 114);
		AddItem("5 tubes", 1, 34);
		AddItem("5 tubes", 1, 116);
		AddItem("5 tubes", 1, 37);
		AddItem("5 tubes", 1, 121);
		AddItem("5 tubes", 1, 137);
		AddItem("5 tubes", 1, 28);
		AddItem("5 tubes", 1, 179);
		AddItem("5 tubes", 1, 180);
		AddItem("5 tubes", 1, 156);
		AddItem("5 tubes", 1, 198);
		AddItem("5 tubes", 1, 231);
		AddItem("5 tubes", 1, 266);
		AddItem("5 tubes", 1, 268);
		AddItem("5 tubes", 1, 269);
		AddItem("5 tubes", 1, 129);
		AddItem("5 tubes", 1, 271);
		AddItem("5 tubes", 1, 272);
		AddItem("5 tubes", 1, 273);
		AddItem("5 tubes", 1, 274);
		AddItem("5 tubes", 1, 275);
		AddItem("5 tubes", 1, 300);
		AddItem("5 tubes", 1, 334);
		AddItem("5 tubes", 1, 130);
		AddItem("5 tubes", 1, 373);

		// Level 2: runs of 9, 9 and 21 entries, then one more, item 322, at position 40.
		AddItem("5 tubes", 2, 46);
		AddItem("5 tubes", 2, 49);
		AddItem("5 tubes", 2, 51);
		AddItem("5 tubes", 2, 158);
		AddItem("5 tubes", 2, 55);
		AddItem("5 tubes", 2, 66);
		AddItem("5 tubes", 2, 77);
		AddItem("5 tubes", 2, 78);
		AddItem("5 tubes", 2, 79);
		
		AddItem("5 tubes", 2, 85);
		AddItem("5 tubes", 2, 86);
		AddItem("5 tubes", 2, 91);
		AddItem("5 tubes", 2, 93);
		AddItem("5 tubes", 2, 102);
		AddItem("5 tubes", 2, 114);
		AddItem("5 tubes", 2, 139);
		AddItem("5 tubes", 2, 136);
		AddItem("5 tubes", 2, 163);
		
		AddItem("5 tubes", 2, 82);
		AddItem("5 tubes", 2, 218);
		AddItem("5 tubes", 2, 145);
		AddItem("5 tubes", 2, 238);
		AddItem("5 tubes", 2, 239);
		AddItem("5 tubes", 2, 248);
		AddItem("5 tubes", 2, 249);
		AddItem("5 tubes", 2, 262);
		AddItem("5 tubes", 2, 263);
		AddItem("5 tubes", 2, 266);
		AddItem("5 tubes", 2, 272);
		AddItem("5 tubes", 2, 278);
		AddItem("5 tubes", 2, 280);
		AddItem("5 tubes", 2, 281);
		AddItem("5 tubes", 2, 282);
		AddItem("5 tubes", 2, 307);
		AddItem("5 tubes", 2, 327);
		AddItem("5 tubes", 2, 332);
		AddItem("5 tubes", 2, 352);
		AddItem("5 tubes", 2, 367);
		AddItem("5 tubes", 2, 369);
		
		
		// Position 40 of level 2. It is drawn only when 40 or more items are asked for, or when
		// the whole list is used.
		AddItem("5 tubes", 2, 322);
		
		// Level 3: runs of 11, 18 and 11 entries, 40 in all.
		AddItem("5 tubes", 3, 192);
		AddItem("5 tubes", 3, 7);
		AddItem("5 tubes", 3, 14);
		AddItem("5 tubes", 3, 62);
		AddItem("5 tubes", 3, 64);
		AddItem("5 tubes", 3, 69);
		AddItem("5 tubes", 3, 184);
		AddItem("5 tubes", 3, 378);
		AddItem("5 tubes", 3, 76);
		AddItem("5 tubes", 3, 80);
		AddItem("5 tubes", 3, 87);
		
		AddItem("5 tubes", 3, 88);
		AddItem("5 tubes", 3, 93);
		AddItem("5 tubes", 3, 95);
		AddItem("5 tubes", 3, 176);
		AddItem("5 tubes", 3, 178);
		AddItem("5 tubes", 3, 182);
		AddItem("5 tubes", 3, 201);
		AddItem("5 tubes", 3, 202);
		AddItem("5 tubes", 3, 230);
		AddItem("5 tubes", 3, 239);
		AddItem("5 tubes", 3, 317);
		AddItem("5 tubes", 3, 266);
		AddItem("5 tubes", 3, 281);
		AddItem("5 tubes", 3, 282);
		AddItem("5 tubes", 3, 283);
		AddItem("5 tubes", 3, 285);
		AddItem("5 tubes", 3, 287);
		AddItem("5 tubes", 3, 290);
		
		// Positions 30 to 40 of level 3, from item 9 on.
		AddItem("5 tubes", 3, 9);
		AddItem("5 tubes", 3, 295);
		AddItem("5 tubes", 3, 296);
		AddItem("5 tubes", 3, 274);
		AddItem("5 tubes", 3, 302);
		AddItem("5 tubes", 3, 272);
		AddItem("5 tubes", 3, 351);
		AddItem("5 tubes", 3, 355);
		AddItem("5 tubes", 3, 359);
		AddItem("5 tubes", 3, 366);
		AddItem("5 tubes", 3, 411);
		
		// Level 4: 11 entries, then 29 after the gap.
		AddItem("5 tubes", 4, 25);
		AddItem("5 tubes", 4, 46);
		AddItem("5 tubes", 4, 62);
		AddItem("5 tubes", 4, 63);
		AddItem("5 tubes", 4, 64);
		AddItem("5 tubes", 4, 77);
		AddItem("5 tubes", 4, 78);
		AddItem("5 tubes", 4, 79);
		AddItem("5 tubes", 4, 80);
		AddItem("5 tubes", 4, 85);
		AddItem("5 tubes", 4, 102);
		
		AddItem("5 tubes", 4, 143);
		AddItem("5 tubes", 4, 147);
		AddItem("5 tubes", 4, 165);
		AddItem("5 tubes", 4, 168);
		AddItem("5 tubes", 4, 183);
		AddItem("5 tubes", 4, 188);
		AddItem("5 tubes", 4, 190);
		AddItem("5 tubes", 4, 191);
		AddItem("5 tubes", 4, 209);
		AddItem("5 tubes", 4, 98);
		AddItem("5 tubes", 4, 247);
		AddItem("5 tubes", 4, 258);
		AddItem("5 tubes", 4, 278);
		AddItem("5 tubes", 4, 279);
		AddItem("5 tubes", 4, 302);
		AddItem("5 tubes", 4, 310);
		AddItem("5 tubes", 4, 311);
		AddItem("5 tubes", 4, 325);
		AddItem("5 tubes", 4, 352);
		AddItem("5 tubes", 4, 353);
		AddItem("5 tubes", 4, 356);
		AddItem("5 tubes", 4, 377);
		AddItem("5 tubes", 4, 378);
		AddItem("5 tubes", 4, 379);
		AddItem("5 tubes", 4, 383);
		AddItem("5 tubes", 4, 395);
		AddItem("5 tubes", 4, 407);
		AddItem("5 tubes", 4, 410);
		AddItem("5 tubes", 4, 95);

		// Level 5: runs of 14, 7, 3, 4 and 12 entries, 40 in all.
		AddItem("5 tubes", 5, 17);
		AddItem("5 tubes", 5, 18);
		AddItem("5 tubes", 5, 19);
		AddItem("5 tubes", 5, 225);
		AddItem("5 tubes", 5, 69);
		AddItem("5 tubes", 5, 74);
		AddItem("5 tubes", 5, 92);
		AddItem("5 tubes", 5, 94);
		AddItem("5 tubes", 5, 103);
		AddItem("5 tubes", 5, 98);
		AddItem("5 tubes", 5, 105);
		AddItem("5 tubes", 5, 389);
		AddItem("5 tubes", 5, 133);
		AddItem("5 tubes", 5, 134);
		
		AddItem("5 tubes", 5, 5);
		AddItem("5 tubes", 5, 137);
		AddItem("5 tubes", 5, 138);
		AddItem("5 tubes", 5, 139);
		AddItem("5 tubes", 5, 140);
		AddItem("5 tubes", 5, 142);
		AddItem("5 tubes", 5, 183);
		
		AddItem("5 tubes", 5, 204);
		AddItem("5 tubes", 5, 205);
		AddItem("5 tubes", 5, 207);
		
		AddItem("5 tubes", 5, 238);
		AddItem("5 tubes", 5, 240);
		AddItem("5 tubes", 5, 254);
		AddItem("5 tubes", 5, 267);
		
		// Positions 29 to 40 of level 5, ending with items 400 and 409.
		AddItem("5 tubes", 5, 86);
		AddItem("5 tubes", 5, 321);
		AddItem("5 tubes", 5, 239);
		AddItem("5 tubes", 5, 218);
		AddItem("5 tubes", 5, 329);
		AddItem("5 tubes", 5, 362);
		AddItem("5 tubes", 5, 167);
		AddItem("5 tubes", 5, 386);
		AddItem("5 tubes", 5, 342);
		AddItem("5 tubes", 5, 75);
		AddItem("5 tubes", 5, 400);
		AddItem("5 tubes", 5, 409);

		// Level 6: 16 entries, then 24 after the gap.
		AddItem("5 tubes", 6, 6);
		AddItem("5 tubes", 6, 62);
		AddItem("5 tubes", 6, 64);
		AddItem("5 tubes", 6, 86);
		AddItem("5 tubes", 6, 91);
		AddItem("5 tubes", 6, 94);
		AddItem("5 tubes", 6, 140);
		AddItem("5 tubes", 6, 160);
		AddItem("5 tubes", 6, 218);
		AddItem("5 tubes", 6, 229);
		AddItem("5 tubes", 6, 352);
		AddItem("5 tubes", 6, 245);
		AddItem("5 tubes", 6, 369);
		AddItem("5 tubes", 6, 263);
		AddItem("5 tubes", 6, 268);
		AddItem("5 tubes", 6, 279);
		
		AddItem("5 tubes", 6, 328);
		AddItem("5 tubes", 6, 307);
		AddItem("5 tubes", 6, 309);
		AddItem("5 tubes", 6, 311);
		AddItem("5 tubes", 6, 312);
		AddItem("5 tubes", 6, 332);
		AddItem("5 tubes", 6, 340);
		AddItem("5 tubes", 6, 343);
		AddItem("5 tubes", 6, 346);
		AddItem("5 tubes", 6, 349);
		AddItem("5 tubes", 6, 350);
		AddItem("5 tubes", 6, 359);
		AddItem("5 tubes", 6, 360);
		AddItem("5 tubes", 6, 93);
		AddItem("5 tubes", 6, 364);
		AddItem("5 tubes", 6, 366);
		AddItem("5 tubes", 6, 367);
		AddItem("5 tubes", 6, 375);
		AddItem("5 tubes", 6, 398);
		AddItem("5 tubes", 6, 409);
		AddItem("5 tubes", 6, 410);
		AddItem("5 tubes", 6, 411);
		AddItem("5 tubes", 6, 306);
		AddItem("5 tubes", 6, 413);

		// Level 7: runs of 5, 18, 13, 1, 1 and 2 entries, 40 in all. The two single-call runs are
		// positions 37 and 38.
		AddItem("5 tubes", 7, 3);
		AddItem("5 tubes", 7, 92);
		AddItem("5 tubes", 7, 24);
		AddItem("5 tubes", 7, 26);
		AddItem("5 tubes", 7, 36);
		
		AddItem("5 tubes", 7, 37);
		AddItem("5 tubes", 7, 39);
		AddItem("5 tubes", 7, 40);
		AddItem("5 tubes", 7, 44);
		AddItem("5 tubes", 7, 55);
		AddItem("5 tubes", 7, 301);
		AddItem("5 tubes", 7, 63);
		AddItem("5 tubes", 7, 73);
		AddItem("5 tubes", 7, 74);
		AddItem("5 tubes", 7, 90);
		AddItem("5 tubes", 7, 116);
		AddItem("5 tubes", 7, 117);
		AddItem("5 tubes", 7, 127);
		AddItem("5 tubes", 7, 147);
		AddItem("5 tubes", 7, 159);
		AddItem("5 tubes", 7, 165);
		AddItem("5 tubes", 7, 166);
		AddItem("5 tubes", 7, 308);
		
		AddItem("5 tubes", 7, 211);
		AddItem("5 tubes", 7, 176);
		AddItem("5 tubes", 7, 178);
		AddItem("5 tubes", 7, 182);
		AddItem("5 tubes", 7, 183);
		AddItem("5 tubes", 7, 362);
		AddItem("5 tubes", 7, 196);
		AddItem("5 tubes", 7, 209);
		AddItem("5 tubes", 7, 81);
		AddItem("5 tubes", 7, 259);
		AddItem("5 tubes", 7, 324);
		AddItem("5 tubes", 7, 325);
		AddItem("5 tubes", 7, 353);
		
		AddItem("5 tubes", 7, 292);
		
		AddItem("5 tubes", 7, 382);
		
		// Positions 39 and 40 of level 7: items 82 and 405.
		AddItem("5 tubes", 7, 82);
		AddItem("5 tubes", 7, 405);

		// Level 8: runs of 15, 13 and 12 entries, 40 in all.
		AddItem("5 tubes", 8, 4);
		AddItem("5 tubes", 8, 7);
		AddItem("5 tubes", 8, 348);
		AddItem("5 tubes", 8, 9);
		AddItem("5 tubes", 8, 10);
		AddItem("5 tubes", 8, 11);
		AddItem("5 tubes", 8, 14);
		AddItem("5 tubes", 8, 24);
		AddItem("5 tubes", 8, 25);
		AddItem("5 tubes", 8, 28);
		AddItem("5 tubes", 8, 67);
		AddItem("5 tubes", 8, 48);
		AddItem("5 tubes", 8, 49);
		AddItem("5 tubes", 8, 54);
		AddItem("5 tubes", 8, 63);
		
		AddItem("5 tubes", 8, 41);
		AddItem("5 tubes", 8, 71);
		AddItem("5 tubes", 8, 101);
		AddItem("5 tubes", 8, 181);
		AddItem("5 tubes", 8, 182);
		AddItem("5 tubes", 8, 193);
		AddItem("5 tubes", 8, 192);
		AddItem("5 tubes", 8, 60);
		AddItem("5 tubes", 8, 249);
		AddItem("5 tubes", 8, 260);
		AddItem("5 tubes", 8, 284);
		AddItem("5 tubes", 8, 286);
		AddItem("5 tubes", 8, 291);
		
		AddItem("5 tubes", 8, 246);
		AddItem("5 tubes", 8, 304);
		AddItem("5 tubes", 8, 306);
		AddItem("5 tubes", 8, 342);
		AddItem("5 tubes", 8, 361);
		AddItem("5 tubes", 8, 366);
		AddItem("5 tubes", 8, 369);
		AddItem("5 tubes", 8, 372);
		AddItem("5 tubes", 8, 386);
		AddItem("5 tubes", 8, 387);
		AddItem("5 tubes", 8, 389);
		AddItem("5 tubes", 8, 408);
		
		// Level 9: one run of 40 entries.
		AddItem("5 tubes", 9, 2);
		AddItem("5 tubes", 9, 34);
		AddItem("5 tubes", 9, 379);
		AddItem("5 tubes", 9, 62);
		AddItem("5 tubes", 9, 23);
		AddItem("5 tubes", 9, 77);
		AddItem("5 tubes", 9, 32);
		AddItem("5 tubes", 9, 192);
		AddItem("5 tubes", 9, 93);
		AddItem("5 tubes", 9, 102);
		AddItem("5 tubes", 9, 109);
		AddItem("5 tubes", 9, 118);
		AddItem("5 tubes", 9, 125);
		AddItem("5 tubes", 9, 132);
		AddItem("5 tubes", 9, 143);
		AddItem("5 tubes", 9, 154);
		AddItem("5 tubes", 9, 157);
		AddItem("5 tubes", 9, 168);
		AddItem("5 tubes", 9, 183);
		AddItem("5 tubes", 9, 188);
		AddItem("5 tubes", 9, 191);
		AddItem("5 tubes", 9, 198);
		AddItem("5 tubes", 9, 209);
		AddItem("5 tubes", 9, 247);
		AddItem("5 tubes", 9, 249);
		AddItem("5 tubes", 9, 268);
		AddItem("5 tubes", 9, 273);
		AddItem("5 tubes", 9, 275);
		AddItem("5 tubes", 9, 224);
		AddItem("5 tubes", 9, 302);
		AddItem("5 tubes", 9, 310);
		AddItem("5 tubes", 9, 165);
		AddItem("5 tubes", 9, 207);
		AddItem("5 tubes", 9, 325);
		AddItem("5 tubes", 9, 326);
		AddItem("5 tubes", 9, 329);
		AddItem("5 tubes", 9, 333);
		AddItem("5 tubes", 9, 343);
		AddItem("5 tubes", 9, 347);
		AddItem("5 tubes", 9, 365);

		// Level 10: 35 entries, then five after the gap.
		AddItem("5 tubes", 10, 54);
		AddItem("5 tubes", 10, 44);
		AddItem("5 tubes", 10, 53);
		AddItem("5 tubes", 10, 60);
		AddItem("5 tubes", 10, 76);
		AddItem("5 tubes", 10, 77);
		AddItem("5 tubes", 10, 205);
		AddItem("5 tubes", 10, 104);
		AddItem("5 tubes", 10, 135);
		AddItem("5 tubes", 10, 138);
		AddItem("5 tubes", 10, 142);
		AddItem("5 tubes", 10, 144);
		AddItem("5 tubes", 10, 149);
		AddItem("5 tubes", 10, 151);
		AddItem("5 tubes", 10, 155);
		AddItem("5 tubes", 10, 173);
		AddItem("5 tubes", 10, 182);
		AddItem("5 tubes", 10, 190);
		AddItem("5 tubes", 10, 191);
		AddItem("5 tubes", 10, 361);
		AddItem("5 tubes", 10, 281);
		AddItem("5 tubes", 10, 323);
		AddItem("5 tubes", 10, 220);
		AddItem("5 tubes", 10, 244);
		AddItem("5 tubes", 10, 47);
		AddItem("5 tubes", 10, 257);
		AddItem("5 tubes", 10, 259);
		AddItem("5 tubes", 10, 261);
		AddItem("5 tubes", 10, 263);
		AddItem("5 tubes", 10, 268);
		AddItem("5 tubes", 10, 291);
		AddItem("5 tubes", 10, 319);
		AddItem("5 tubes", 10, 330);
		AddItem("5 tubes", 10, 365);
		AddItem("5 tubes", 10, 370);
		
		
		// Positions 36 to 40 of level 10, the last 5 tubes entries.
		AddItem("5 tubes", 10, 264);
		AddItem("5 tubes", 10, 387);
		AddItem("5 tubes", 10, 388);
		AddItem("5 tubes", 10, 397);
		AddItem("5 tubes", 10, 409);

		
		// 6 tubes: every level holds 45 entries, 450 for the pack. Level 1 has runs of 8, 32 and
		// 5.
		AddItem("6 tubes", 1, 9);
		AddItem("6 tubes", 1, 368);
		AddItem("6 tubes", 1, 34);
		AddItem("6 tubes", 1, 35);
		AddItem("6 tubes", 1, 39);
		AddItem("6 tubes", 1, 40);
		AddItem("6 tubes", 1, 43);
		AddItem("6 tubes", 1, 8);
		
		AddItem("6 tubes", 1, 97);
		AddItem("6 tubes", 1, 102);
		AddItem("6 tubes", 1, 175);
		AddItem("6 tubes", 1, 125);
		AddItem("6 tubes", 1, 131);
		AddItem("6 tubes", 1, 136);
		AddItem("6 tubes", 1, 158);
		AddItem("6 tubes", 1, 160);
		AddItem("6 tubes", 1, 171);
		AddItem("6 tubes", 1, 176);
		AddItem("6 tubes", 1, 174);
		AddItem("6 tubes", 1, 182);
		AddItem("6 tubes", 1, 183);
		AddItem("6 tubes", 1, 202);
		AddItem("6 tubes", 1, 203);
		AddItem("6 tubes", 1, 209);
		AddItem("6 tubes", 1, 210);
		AddItem("6 tubes", 1, 20);
		AddItem("6 tubes", 1, 221);
		AddItem("6 tubes", 1, 232);
		AddItem("6 tubes", 1, 244);
		AddItem("6 tubes", 1, 239);
		AddItem("6 tubes", 1, 186);
		AddItem("6 tubes", 1, 278);
		AddItem("6 tubes", 1, 285);
		AddItem("6 tubes", 1, 302);
		AddItem("6 tubes", 1, 61);
		AddItem("6 tubes", 1, 312);
		AddItem("6 tubes", 1, 320);
		AddItem("6 tubes", 1, 355);
		AddItem("6 tubes", 1, 367);
		AddItem("6 tubes", 1, 370);
		
		// Positions 41 to 45 of level 1.
		AddItem("6 tubes", 1, 385);
		AddItem("6 tubes", 1, 408);
		AddItem("6 tubes", 1, 411);
		AddItem("6 tubes", 1, 412);
		AddItem("6 tubes", 1, 413);

		// Level 2: runs of 10, 13, 9 and 13 entries, 45 in all.
		AddItem("6 tubes", 2, 9);
		AddItem("6 tubes", 2, 34);
		AddItem("6 tubes", 2, 39);
		AddItem("6 tubes", 2, 43);
		AddItem("6 tubes", 2, 58);
		AddItem("6 tubes", 2, 62);
		AddItem("6 tubes", 2, 64);
		AddItem("6 tubes", 2, 71);
		AddItem("6 tubes", 2, 72);
		AddItem("6 tubes", 2, 82);
		
		AddItem("6 tubes", 2, 210);
		AddItem("6 tubes", 2, 114);
		AddItem("6 tubes", 2, 116);
		AddItem("6 tubes", 2, 117);
		AddItem("6 tubes", 2, 125);
		AddItem("6 tubes", 2, 157);
		AddItem("6 tubes", 2, 168);
		AddItem("6 tubes", 2, 179);
		AddItem("6 tubes", 2, 180);
		AddItem("6 tubes", 2, 185);
		AddItem("6 tubes", 2, 172);
		AddItem("6 tubes", 2, 282);
		AddItem("6 tubes", 2, 325);
		
		AddItem("6 tubes", 2, 231);
		AddItem("6 tubes", 2, 265);
		AddItem("6 tubes", 2, 266);
		AddItem("6 tubes", 2, 274);
		AddItem("6 tubes", 2, 271);
		AddItem("6 tubes", 2, 273);
		AddItem("6 tubes", 2, 283);
		AddItem("6 tubes", 2, 284);
		AddItem("6 tubes", 2, 291);
		
		AddItem("6 tubes", 2, 187);
		AddItem("6 tubes", 2, 181);
		AddItem("6 tubes", 2, 300);
		AddItem("6 tubes", 2, 165);
		AddItem("6 tubes", 2, 364);
		AddItem("6 tubes", 2, 63);
		AddItem("6 tubes", 2, 329);
		AddItem("6 tubes", 2, 333);
		AddItem("6 tubes", 2, 334);
		AddItem("6 tubes", 2, 347);
		AddItem("6 tubes", 2, 123);
		AddItem("6 tubes", 2, 362);
		AddItem("6 tubes", 2, 365);

		// Level 3: runs of 11, 21 and 13 entries.
		AddItem("6 tubes", 3, 4);
		AddItem("6 tubes", 3, 21);
		AddItem("6 tubes", 3, 42);
		AddItem("6 tubes", 3, 51);
		AddItem("6 tubes", 3, 66);
		AddItem("6 tubes", 3, 133);
		AddItem("6 tubes", 3, 140);
		AddItem("6 tubes", 3, 165);
		AddItem("6 tubes", 3, 172);
		AddItem("6 tubes", 3, 178);
		AddItem("6 tubes", 3, 181);
		
		AddItem("6 tubes", 3, 185);
		AddItem("6 tubes", 3, 186);
		AddItem("6 tubes", 3, 188);
		AddItem("6 tubes", 3, 189);
		AddItem("6 tubes", 3, 171);
		AddItem("6 tubes", 3, 202);
		AddItem("6 tubes", 3, 209);
		AddItem("6 tubes", 3, 212);
		AddItem("6 tubes", 3, 213);
		AddItem("6 tubes", 3, 218);
		AddItem("6 tubes", 3, 230);
		AddItem("6 tubes", 3, 233);
		AddItem("6 tubes", 3, 246);
		AddItem("6 tubes", 3, 265);
		AddItem("6 tubes", 3, 283);
		AddItem("6 tubes", 3, 295);
		AddItem("6 tubes", 3, 296);
		AddItem("6 tubes", 3, 297);
		AddItem("6 tubes", 3, 298);
		AddItem("6 tubes", 3, 301);
		AddItem("6 tubes", 3, 302);
		
		AddItem("6 tubes", 3, 303);
		AddItem("6 tubes", 3, 304);
		AddItem("6 tubes", 3, 305);
		AddItem("6 tubes", 3, 306);
		AddItem("6 tubes", 3, 307);
		AddItem("6 tubes", 3, 309);
		AddItem("6 tubes", 3, 310);
		AddItem("6 tubes", 3, 311);
		AddItem("6 tubes", 3, 312);
		AddItem("6 tubes", 3, 315);
		AddItem("6 tubes", 3, 325);
		AddItem("6 tubes", 3, 328);
		AddItem("6 tubes", 3, 346);
		
		// Level 4: nine entries, then 36 after the gap.
		AddItem("6 tubes", 4, 14);
		AddItem("6 tubes", 4, 16);
		AddItem("6 tubes", 4, 35);
		AddItem("6 tubes", 4, 37);
		AddItem("6 tubes", 4, 44);
		AddItem("6 tubes", 4, 52);
		AddItem("6 tubes", 4, 53);
		AddItem("6 tubes", 4, 83);
		AddItem("6 tubes", 4, 94);
		
		AddItem("6 tubes", 4, 122);
		AddItem("6 tubes", 4, 125);
		AddItem("6 tubes", 4, 143);
		AddItem("6 tubes", 4, 145);
		AddItem("6 tubes", 4, 146);
		AddItem("6 tubes", 4, 148);
		AddItem("6 tubes", 4, 149);
		AddItem("6 tubes", 4, 150);
		AddItem("6 tubes", 4, 151);
		AddItem("6 tubes", 4, 152);
		AddItem("6 tubes", 4, 154);
		AddItem("6 tubes", 4, 169);
		AddItem("6 tubes", 4, 218);
		AddItem("6 tubes", 4, 236);
		AddItem("6 tubes", 4, 294);
		AddItem("6 tubes", 4, 377);
		AddItem("6 tubes", 4, 255);
		AddItem("6 tubes", 4, 256);
		AddItem("6 tubes", 4, 259);
		AddItem("6 tubes", 4, 277);
		AddItem("6 tubes", 4, 343);
		AddItem("6 tubes", 4, 346);
		AddItem("6 tubes", 4, 351);
		AddItem("6 tubes", 4, 367);
		AddItem("6 tubes", 4, 368);
		AddItem("6 tubes", 4, 375);
		AddItem("6 tubes", 4, 378);
		AddItem("6 tubes", 4, 379);
		AddItem("6 tubes", 4, 382);
		AddItem("6 tubes", 4, 398);
		AddItem("6 tubes", 4, 73);
		AddItem("6 tubes", 4, 405);
		AddItem("6 tubes", 4, 410);
		AddItem("6 tubes", 4, 411);
		AddItem("6 tubes", 4, 412);
		AddItem("6 tubes", 4, 413);

		// Level 5 is split into eleven runs, from 16 entries down to single calls. Together they
		// make 45 positions in call order, with item 119 at position 17.
		AddItem("6 tubes", 5, 7);
		AddItem("6 tubes", 5, 10);
		AddItem("6 tubes", 5, 11);
		AddItem("6 tubes", 5, 254);
		AddItem("6 tubes", 5, 45);
		AddItem("6 tubes", 5, 48);
		AddItem("6 tubes", 5, 55);
		AddItem("6 tubes", 5, 62);
		AddItem("6 tubes", 5, 63);
		AddItem("6 tubes", 5, 65);
		AddItem("6 tubes", 5, 80);
		AddItem("6 tubes", 5, 89);
		AddItem("6 tubes", 5, 98);
		AddItem("6 tubes", 5, 133);
		AddItem("6 tubes", 5, 137);
		AddItem("6 tubes", 5, 139);
		
		AddItem("6 tubes", 5, 119);
		
		AddItem("6 tubes", 5, 136);
		AddItem("6 tubes", 5, 138);
		
		
		AddItem("6 tubes", 5, 54);
		AddItem("6 tubes", 5, 21);
		AddItem("6 tubes", 5, 9);
		AddItem("6 tubes", 5, 190);
		
		AddItem("6 tubes", 5, 51);
		AddItem("6 tubes", 5, 204);
		AddItem("6 tubes", 5, 205);
		AddItem("6 tubes", 5, 206);
		AddItem("6 tubes", 5, 207);
		AddItem("6 tubes", 5, 208);
		
		AddItem("6 tubes", 5, 224);
		
		AddItem("6 tubes", 5, 246);
		
		AddItem("6 tubes", 5, 267);
		AddItem("6 tubes", 5, 269);
		AddItem("6 tubes", 5, 279);
		AddItem("6 tubes", 5, 285);
		AddItem("6 tubes", 5, 287);
		AddItem("6 tubes", 5, 296);
		AddItem("6 tubes", 5, 297);
		AddItem("6 tubes", 5, 303);
		AddItem("6 tubes", 5, 25);
		
		
		// Position 41 of level 5. The single calls that follow fill positions 42 to 45.
		AddItem("6 tubes", 5, 24);
		
		
		AddItem("6 tubes", 5, 348);
		
		
		AddItem("6 tubes", 5, 358);
		AddItem("6 tubes", 5, 407);
		AddItem("6 tubes", 5, 411);

		// Level 6: runs of 6, 1, 3, 5, 1 and 29 entries, 45 in all. Item 1 is sixth.
		AddItem("6 tubes", 6, 6);
		AddItem("6 tubes", 6, 38);
		AddItem("6 tubes", 6, 41);
		AddItem("6 tubes", 6, 51);
		AddItem("6 tubes", 6, 52);
		AddItem("6 tubes", 6, 1);
		
		AddItem("6 tubes", 6, 119);
		
		AddItem("6 tubes", 6, 72);
		AddItem("6 tubes", 6, 75);
		AddItem("6 tubes", 6, 77);
		
		AddItem("6 tubes", 6, 76);
		AddItem("6 tubes", 6, 85);
		AddItem("6 tubes", 6, 88);
		AddItem("6 tubes", 6, 94);
		AddItem("6 tubes", 6, 102);
		
		AddItem("6 tubes", 6, 150);
		
		AddItem("6 tubes", 6, 106);
		AddItem("6 tubes", 6, 113);
		AddItem("6 tubes", 6, 118);
		AddItem("6 tubes", 6, 121);
		AddItem("6 tubes", 6, 132);
		AddItem("6 tubes", 6, 13);
		AddItem("6 tubes", 6, 86);
		AddItem("6 tubes", 6, 29);
		AddItem("6 tubes", 6, 169);
		AddItem("6 tubes", 6, 176);
		AddItem("6 tubes", 6, 177);
		AddItem("6 tubes", 6, 195);
		AddItem("6 tubes", 6, 206);
		AddItem("6 tubes", 6, 145);
		AddItem("6 tubes", 6, 258);
		AddItem("6 tubes", 6, 274);
		AddItem("6 tubes", 6, 278);
		AddItem("6 tubes", 6, 282);
		AddItem("6 tubes", 6, 290);
		AddItem("6 tubes", 6, 311);
		AddItem("6 tubes", 6, 326);
		AddItem("6 tubes", 6, 334);
		AddItem("6 tubes", 6, 351);
		AddItem("6 tubes", 6, 388);
		AddItem("6 tubes", 6, 83);
		AddItem("6 tubes", 6, 43);
		AddItem("6 tubes", 6, 157);
		AddItem("6 tubes", 6, 287);
		AddItem("6 tubes", 6, 284);

		// Level 7: 36 entries, then runs of four and five.
		AddItem("6 tubes", 7, 10);
		AddItem("6 tubes", 7, 11);
		AddItem("6 tubes", 7, 29);
		AddItem("6 tubes", 7, 22);
		AddItem("6 tubes", 7, 23);
		AddItem("6 tubes", 7, 27);
		AddItem("6 tubes", 7, 31);
		AddItem("6 tubes", 7, 32);
		AddItem("6 tubes", 7, 55);
		AddItem("6 tubes", 7, 97);
		AddItem("6 tubes", 7, 60);
		AddItem("6 tubes", 7, 70);
		AddItem("6 tubes", 7, 92);
		AddItem("6 tubes", 7, 101);
		AddItem("6 tubes", 7, 115);
		AddItem("6 tubes", 7, 121);
		AddItem("6 tubes", 7, 124);
		AddItem("6 tubes", 7, 137);
		AddItem("6 tubes", 7, 140);
		AddItem("6 tubes", 7, 149);
		AddItem("6 tubes", 7, 147);
		AddItem("6 tubes", 7, 150);
		AddItem("6 tubes", 7, 225);
		AddItem("6 tubes", 7, 234);
		AddItem("6 tubes", 7, 241);
		AddItem("6 tubes", 7, 244);
		AddItem("6 tubes", 7, 251);
		AddItem("6 tubes", 7, 276);
		AddItem("6 tubes", 7, 297);
		AddItem("6 tubes", 7, 312);
		AddItem("6 tubes", 7, 326);
		AddItem("6 tubes", 7, 331);
		AddItem("6 tubes", 7, 337);
		AddItem("6 tubes", 7, 344);
		AddItem("6 tubes", 7, 348);
		AddItem("6 tubes", 7, 349);
		
		AddItem("6 tubes", 7, 353);
		AddItem("6 tubes", 7, 368);
		AddItem("6 tubes", 7, 373);
		AddItem("6 tubes", 7, 374);
		
		AddItem("6 tubes", 7, 378);
		AddItem("6 tubes", 7, 383);
		AddItem("6 tubes", 7, 397);
		AddItem("6 tubes", 7, 402);
		AddItem("6 tubes", 7, 405);

		// Level 8: ten runs, the longest with 24 entries, 45 in all, ending with item 385.
		AddItem("6 tubes", 8, 301);
		AddItem("6 tubes", 8, 22);
		AddItem("6 tubes", 8, 23);
		AddItem("6 tubes", 8, 27);
		AddItem("6 tubes", 8, 263);
		AddItem("6 tubes", 8, 44);
		
		AddItem("6 tubes", 8, 46);
		AddItem("6 tubes", 8, 49);
		AddItem("6 tubes", 8, 330);
		AddItem("6 tubes", 8, 52);
		
		AddItem("6 tubes", 8, 411);
		AddItem("6 tubes", 8, 360);
		AddItem("6 tubes", 8, 73);
		AddItem("6 tubes", 8, 50);
		AddItem("6 tubes", 8, 94);
		AddItem("6 tubes", 8, 95);
		AddItem("6 tubes", 8, 135);
		AddItem("6 tubes", 8, 213);
		AddItem("6 tubes", 8, 225);
		AddItem("6 tubes", 8, 369);
		AddItem("6 tubes", 8, 238);
		AddItem("6 tubes", 8, 249);
		AddItem("6 tubes", 8, 268);
		AddItem("6 tubes", 8, 5);
		AddItem("6 tubes", 8, 304);
		AddItem("6 tubes", 8, 305);
		AddItem("6 tubes", 8, 308);
		AddItem("6 tubes", 8, 20);
		AddItem("6 tubes", 8, 331);
		AddItem("6 tubes", 8, 337);
		AddItem("6 tubes", 8, 340);
		AddItem("6 tubes", 8, 318);
		AddItem("6 tubes", 8, 344);
		AddItem("6 tubes", 8, 349);
		
		AddItem("6 tubes", 8, 350);
		AddItem("6 tubes", 8, 364);
		
		AddItem("6 tubes", 8, 382);
		
		AddItem("6 tubes", 8, 393);
		
		AddItem("6 tubes", 8, 396);
		
		AddItem("6 tubes", 8, 397);
		
		AddItem("6 tubes", 8, 400);
		AddItem("6 tubes", 8, 401);
		AddItem("6 tubes", 8, 408);
		AddItem("6 tubes", 8, 410);
		
		AddItem("6 tubes", 8, 385);

		// Level 9: 44 entries, then one more after the gap.
		AddItem("6 tubes", 9, 17);
		AddItem("6 tubes", 9, 370);
		AddItem("6 tubes", 9, 267);
		AddItem("6 tubes", 9, 49);
		AddItem("6 tubes", 9, 253);
		AddItem("6 tubes", 9, 53);
		AddItem("6 tubes", 9, 62);
		AddItem("6 tubes", 9, 63);
		AddItem("6 tubes", 9, 64);
		AddItem("6 tubes", 9, 74);
		AddItem("6 tubes", 9, 89);
		AddItem("6 tubes", 9, 135);
		AddItem("6 tubes", 9, 147);
		AddItem("6 tubes", 9, 165);
		AddItem("6 tubes", 9, 166);
		AddItem("6 tubes", 9, 181);
		AddItem("6 tubes", 9, 182);
		AddItem("6 tubes", 9, 183);
		AddItem("6 tubes", 9, 191);
		AddItem("6 tubes", 9, 196);
		AddItem("6 tubes", 9, 203);
		AddItem("6 tubes", 9, 204);
		AddItem("6 tubes", 9, 205);
		AddItem("6 tubes", 9, 207);
		AddItem("6 tubes", 9, 221);
		AddItem("6 tubes", 9, 248);
		AddItem("6 tubes", 9, 225);
		AddItem("6 tubes", 9, 244);
		AddItem("6 tubes", 9, 247);
		AddItem("6 tubes", 9, 365);
		AddItem("6 tubes", 9, 224);
		AddItem("6 tubes", 9, 269);
		AddItem("6 tubes", 9, 190);
		AddItem("6 tubes", 9, 318);
		AddItem("6 tubes", 9, 325);
		AddItem("6 tubes", 9, 330);
		AddItem("6 tubes", 9, 294);
		AddItem("6 tubes", 9, 348);
		AddItem("6 tubes", 9, 371);
		AddItem("6 tubes", 9, 377);
		AddItem("6 tubes", 9, 379);
		AddItem("6 tubes", 9, 382);
		AddItem("6 tubes", 9, 389);
		AddItem("6 tubes", 9, 397);
		
		// Position 45 of level 9, item 401. It is drawn only by a 45-item draw or a full draw.
		AddItem("6 tubes", 9, 401);

		// Level 10: runs of 7, 2, 9, 12 and 15 entries, 45 in all.
		AddItem("6 tubes", 10, 15);
		AddItem("6 tubes", 10, 23);
		AddItem("6 tubes", 10, 35);
		AddItem("6 tubes", 10, 46);
		AddItem("6 tubes", 10, 53);
		AddItem("6 tubes", 10, 55);
		AddItem("6 tubes", 10, 65);
		
		AddItem("6 tubes", 10, 68);
		AddItem("6 tubes", 10, 69);
		
		AddItem("6 tubes", 10, 88);
		AddItem("6 tubes", 10, 130);
		AddItem("6 tubes", 10, 148);
		AddItem("6 tubes", 10, 138);
		AddItem("6 tubes", 10, 192);
		AddItem("6 tubes", 10, 193);
		AddItem("6 tubes", 10, 195);
		AddItem("6 tubes", 10, 198);
		AddItem("6 tubes", 10, 205);
		
		AddItem("6 tubes", 10, 60);
		AddItem("6 tubes", 10, 249);
		AddItem("6 tubes", 10, 252);
		AddItem("6 tubes", 10, 104);
		AddItem("6 tubes", 10, 257);
		AddItem("6 tubes", 10, 258);
		AddItem("6 tubes", 10, 261);
		AddItem("6 tubes", 10, 263);
		AddItem("6 tubes", 10, 265);
		AddItem("6 tubes", 10, 277);
		AddItem("6 tubes", 10, 281);
		AddItem("6 tubes", 10, 396);
		
		AddItem("6 tubes", 10, 298);
		AddItem("6 tubes", 10, 301);
		AddItem("6 tubes", 10, 305);
		AddItem("6 tubes", 10, 309);
		AddItem("6 tubes", 10, 319);
		AddItem("6 tubes", 10, 321);
		AddItem("6 tubes", 10, 322);
		AddItem("6 tubes", 10, 345);
		AddItem("6 tubes", 10, 346);
		AddItem("6 tubes", 10, 351);
		AddItem("6 tubes", 10, 356);
		AddItem("6 tubes", 10, 363);
		AddItem("6 tubes", 10, 380);
		AddItem("6 tubes", 10, 383);
		// Closes 6 tubes; the pack's last entry is item 384.
		AddItem("6 tubes", 10, 384);

		// 7 tubes level 1 holds 60 entries across many short runs. No call uses levels 2 to 10, so
		// those stay empty and GetLevelPackItemsCount returns 60 for this pack.
		AddItem("7 tubes", 1, 6);
		AddItem("7 tubes", 1, 65);
		
		AddItem("7 tubes", 1, 46);
		
		AddItem("7 tubes", 1, 53);
		AddItem("7 tubes", 1, 55);
		
		AddItem("7 tubes", 1, 62);
		AddItem("7 tubes", 1, 64);
		
		AddItem("7 tubes", 1, 73);
		AddItem("7 tubes", 1, 77);
		AddItem("7 tubes", 1, 78);
		AddItem("7 tubes", 1, 79);
		AddItem("7 tubes", 1, 80);
		
		AddItem("7 tubes", 1, 379);
		
		AddItem("7 tubes", 1, 82);
		
		AddItem("7 tubes", 1, 85);
		AddItem("7 tubes", 1, 86);
		
		
		AddItem("7 tubes", 1, 89);
		AddItem("7 tubes", 1, 93);
		AddItem("7 tubes", 1, 94);
		AddItem("7 tubes", 1, 95);
		
		AddItem("7 tubes", 1, 30);
		
		
		AddItem("7 tubes", 1, 114);
		
		// Positions 23 to 37 of level 1, starting with item 156.
		AddItem("7 tubes", 1, 156);
		AddItem("7 tubes", 1, 157);
		AddItem("7 tubes", 1, 168);
		AddItem("7 tubes", 1, 188);
		AddItem("7 tubes", 1, 190);
		AddItem("7 tubes", 1, 192);
		AddItem("7 tubes", 1, 195);
		AddItem("7 tubes", 1, 196);
		AddItem("7 tubes", 1, 197);
		AddItem("7 tubes", 1, 202);
		AddItem("7 tubes", 1, 285);
		AddItem("7 tubes", 1, 226);
		AddItem("7 tubes", 1, 248);
		AddItem("7 tubes", 1, 249);
		AddItem("7 tubes", 1, 218);
		
		// Positions 38 to 60, the rest of the level.
		AddItem("7 tubes", 1, 255);
		AddItem("7 tubes", 1, 264);
		AddItem("7 tubes", 1, 268);
		AddItem("7 tubes", 1, 273);
		AddItem("7 tubes", 1, 275);
		AddItem("7 tubes", 1, 239);
		AddItem("7 tubes", 1, 282);
		AddItem("7 tubes", 1, 291);
		AddItem("7 tubes", 1, 295);
		AddItem("7 tubes", 1, 323);
		AddItem("7 tubes", 1, 326);
		AddItem("7 tubes", 1, 327);
		AddItem("7 tubes", 1, 329);
		AddItem("7 tubes", 1, 332);
		AddItem("7 tubes", 1, 343);
		AddItem("7 tubes", 1, 352);
		AddItem("7 tubes", 1, 367);
		AddItem("7 tubes", 1, 370);
		AddItem("7 tubes", 1, 384);
		AddItem("7 tubes", 1, 386);
		AddItem("7 tubes", 1, 389);
		AddItem("7 tubes", 1, 401);
		AddItem("7 tubes", 1, 409);
		
		// Kids 2 tubes level 1 holds 14 entries, the fewest of any filled level here, so any count
		// above 14 is cut to 14. Most kids 2 tubes levels hold 20; levels 5 and 11 hold 19 and
		// level 8 holds 21, 393 for the pack.
		AddItem("kids 2 tubes", 1, 29);
		AddItem("kids 2 tubes", 1, 32);
		AddItem("kids 2 tubes", 1, 45);
		AddItem("kids 2 tubes", 1, 49);
		AddItem("kids 2 tubes", 1, 57);
		AddItem("kids 2 tubes", 1, 60);
		AddItem("kids 2 tubes", 1, 69);
		AddItem("kids 2 tubes", 1, 100);
		AddItem("kids 2 tubes", 1, 115);
		AddItem("kids 2 tubes", 1, 193);
		AddItem("kids 2 tubes", 1, 201);
		AddItem("kids 2 tubes", 1, 334);
		AddItem("kids 2 tubes", 1, 366);
		AddItem("kids 2 tubes", 1, 405);

		// Level 2: 20 entries, opening with items 10, 12 and 16.
		AddItem("kids 2 tubes", 2, 10);
		AddItem("kids 2 tubes", 2, 12);
		AddItem("kids 2 tubes", 2, 16);
		AddItem("kids 2 tubes", 2, 42);
		AddItem("kids 2 tubes", 2, 81);
		AddItem("kids 2 tubes", 2, 88);
		AddItem("kids 2 tubes", 2, 108);
		AddItem("kids 2 tubes", 2, 118);
		AddItem("kids 2 tubes", 2, 124);
		AddItem("kids 2 tubes", 2, 179);
		AddItem("kids 2 tubes", 2, 190);
		AddItem("kids 2 tubes", 2, 239);
		AddItem("kids 2 tubes", 2, 246);
		AddItem("kids 2 tubes", 2, 256);
		AddItem("kids 2 tubes", 2, 277);
		AddItem("kids 2 tubes", 2, 322);
		AddItem("kids 2 tubes", 2, 360);
		AddItem("kids 2 tubes", 2, 387);
		AddItem("kids 2 tubes", 2, 389);
		AddItem("kids 2 tubes", 2, 407);

		// Level 3: 20 entries. Items 317, 318 and 319 sit together at positions 14 to 16.
		AddItem("kids 2 tubes", 3, 8);
		AddItem("kids 2 tubes", 3, 19);
		AddItem("kids 2 tubes", 3, 20);
		AddItem("kids 2 tubes", 3, 38);
		AddItem("kids 2 tubes", 3, 112);
		AddItem("kids 2 tubes", 3, 117);
		AddItem("kids 2 tubes", 3, 151);
		AddItem("kids 2 tubes", 3, 188);
		AddItem("kids 2 tubes", 3, 189);
		AddItem("kids 2 tubes", 3, 231);
		AddItem("kids 2 tubes", 3, 245);
		AddItem("kids 2 tubes", 3, 271);
		AddItem("kids 2 tubes", 3, 308);
		AddItem("kids 2 tubes", 3, 317);
		AddItem("kids 2 tubes", 3, 318);
		AddItem("kids 2 tubes", 3, 319);
		AddItem("kids 2 tubes", 3, 325);
		AddItem("kids 2 tubes", 3, 337);
		AddItem("kids 2 tubes", 3, 351);
		AddItem("kids 2 tubes", 3, 358);

		// Level 4: 20 entries in one run.
		AddItem("kids 2 tubes", 4, 50);
		AddItem("kids 2 tubes", 4, 56);
		AddItem("kids 2 tubes", 4, 59);
		AddItem("kids 2 tubes", 4, 95);
		AddItem("kids 2 tubes", 4, 104);
		AddItem("kids 2 tubes", 4, 163);
		AddItem("kids 2 tubes", 4, 185);
		AddItem("kids 2 tubes", 4, 187);
		AddItem("kids 2 tubes", 4, 191);
		AddItem("kids 2 tubes", 4, 209);
		AddItem("kids 2 tubes", 4, 217);
		AddItem("kids 2 tubes", 4, 221);
		AddItem("kids 2 tubes", 4, 254);
		AddItem("kids 2 tubes", 4, 265);
		AddItem("kids 2 tubes", 4, 298);
		AddItem("kids 2 tubes", 4, 323);
		AddItem("kids 2 tubes", 4, 327);
		AddItem("kids 2 tubes", 4, 329);
		AddItem("kids 2 tubes", 4, 345);
		AddItem("kids 2 tubes", 4, 402);

		// Level 5: 16 entries, then three after the gap, 19 in all.
		AddItem("kids 2 tubes", 5, 51);
		AddItem("kids 2 tubes", 5, 57);
		AddItem("kids 2 tubes", 5, 77);
		AddItem("kids 2 tubes", 5, 102);
		AddItem("kids 2 tubes", 5, 109);
		AddItem("kids 2 tubes", 5, 113);
		AddItem("kids 2 tubes", 5, 117);
		AddItem("kids 2 tubes", 5, 158);
		AddItem("kids 2 tubes", 5, 188);
		AddItem("kids 2 tubes", 5, 208);
		AddItem("kids 2 tubes", 5, 230);
		AddItem("kids 2 tubes", 5, 13);
		AddItem("kids 2 tubes", 5, 272);
		AddItem("kids 2 tubes", 5, 287);
		AddItem("kids 2 tubes", 5, 317);
		AddItem("kids 2 tubes", 5, 326);
		
		AddItem("kids 2 tubes", 5, 383);
		AddItem("kids 2 tubes", 5, 398);
		AddItem("kids 2 tubes", 5, 412);

		// Level 6: 18 entries, then items 329 and 373 at positions 19 and 20.
		AddItem("kids 2 tubes", 6, 3);
		AddItem("kids 2 tubes", 6, 109);
		AddItem("kids 2 tubes", 6, 111);
		AddItem("kids 2 tubes", 6, 127);
		AddItem("kids 2 tubes", 6, 130);
		AddItem("kids 2 tubes", 6, 156);
		AddItem("kids 2 tubes", 6, 157);
		AddItem("kids 2 tubes", 6, 172);
		AddItem("kids 2 tubes", 6, 179);
		AddItem("kids 2 tubes", 6, 198);
		AddItem("kids 2 tubes", 6, 201);
		AddItem("kids 2 tubes", 6, 202);
		AddItem("kids 2 tubes", 6, 231);
		AddItem("kids 2 tubes", 6, 271);
		AddItem("kids 2 tubes", 6, 272);
		AddItem("kids 2 tubes", 6, 274);
		AddItem("kids 2 tubes", 6, 282);
		AddItem("kids 2 tubes", 6, 283);
		
		AddItem("kids 2 tubes", 6, 329);
		AddItem("kids 2 tubes", 6, 373);

		// Level 7: 17 entries, then single calls for items 378, 388 and 386 at positions 18 to 20.
		AddItem("kids 2 tubes", 7, 16);
		AddItem("kids 2 tubes", 7, 41);
		AddItem("kids 2 tubes", 7, 60);
		AddItem("kids 2 tubes", 7, 64);
		AddItem("kids 2 tubes", 7, 69);
		AddItem("kids 2 tubes", 7, 185);
		AddItem("kids 2 tubes", 7, 187);
		AddItem("kids 2 tubes", 7, 204);
		AddItem("kids 2 tubes", 7, 205);
		AddItem("kids 2 tubes", 7, 207);
		AddItem("kids 2 tubes", 7, 216);
		AddItem("kids 2 tubes", 7, 261);
		AddItem("kids 2 tubes", 7, 281);
		AddItem("kids 2 tubes", 7, 286);
		AddItem("kids 2 tubes", 7, 347);
		AddItem("kids 2 tubes", 7, 358);
		AddItem("kids 2 tubes", 7, 365);
		
		
		AddItem("kids 2 tubes", 7, 378);
		
		AddItem("kids 2 tubes", 7, 388);
		
		AddItem("kids 2 tubes", 7, 386);
		// Level 8 starts right after level 7's last call; only the level argument separates them.
		// It holds 21 entries, one more than most kids 2 tubes levels.
		AddItem("kids 2 tubes", 8, 16);
		AddItem("kids 2 tubes", 8, 23);
		AddItem("kids 2 tubes", 8, 24);
		AddItem("kids 2 tubes", 8, 27);
		AddItem("kids 2 tubes", 8, 31);
		AddItem("kids 2 tubes", 8, 62);
		
		AddItem("kids 2 tubes", 8, 88);
		AddItem("kids 2 tubes", 8, 113);
		AddItem("kids 2 tubes", 8, 118);
		AddItem("kids 2 tubes", 8, 122);
		AddItem("kids 2 tubes", 8, 125);
		AddItem("kids 2 tubes", 8, 169);
		AddItem("kids 2 tubes", 8, 277);
		AddItem("kids 2 tubes", 8, 331);
		AddItem("kids 2 tubes", 8, 344);
		AddItem("kids 2 tubes", 8, 351);
		AddItem("kids 2 tubes", 8, 356);
		AddItem("kids 2 tubes", 8, 359);
		AddItem("kids 2 tubes", 8, 364);
		AddItem("kids 2 tubes", 8, 378);
		
		
		AddItem("kids 2 tubes", 8, 405);
		
		
		// Level 9: 20 entries. Positions 2 to 9 are items 144 and 146 to 152.
		AddItem("kids 2 tubes", 9, 50);
		AddItem("kids 2 tubes", 9, 144);
		AddItem("kids 2 tubes", 9, 146);
		AddItem("kids 2 tubes", 9, 147);
		AddItem("kids 2 tubes", 9, 148);
		AddItem("kids 2 tubes", 9, 149);
		AddItem("kids 2 tubes", 9, 150);
		AddItem("kids 2 tubes", 9, 151);
		AddItem("kids 2 tubes", 9, 152);
		AddItem("kids 2 tubes", 9, 212);
		AddItem("kids 2 tubes", 9, 221);
		AddItem("kids 2 tubes", 9, 244);
		AddItem("kids 2 tubes", 9, 285);
		AddItem("kids 2 tubes", 9, 291);
		AddItem("kids 2 tubes", 9, 309);
		
		AddItem("kids 2 tubes", 9, 315);
		AddItem("kids 2 tubes", 9, 320);
		AddItem("kids 2 tubes", 9, 352);

		AddItem("kids 2 tubes", 9, 367);
		
		AddItem("kids 2 tubes", 9, 408);

		// Level 10: 20 entries in one run.
		AddItem("kids 2 tubes", 10, 55);
		AddItem("kids 2 tubes", 10, 61);
		AddItem("kids 2 tubes", 10, 92);
		AddItem("kids 2 tubes", 10, 103);
		AddItem("kids 2 tubes", 10, 132);
		AddItem("kids 2 tubes", 10, 133);
		AddItem("kids 2 tubes", 10, 142);
		AddItem("kids 2 tubes", 10, 185);
		AddItem("kids 2 tubes", 10, 130);
		AddItem("kids 2 tubes", 10, 232);
		AddItem("kids 2 tubes", 10, 239);
		AddItem("kids 2 tubes", 10, 256);
		AddItem("kids 2 tubes", 10, 267);
		AddItem("kids 2 tubes", 10, 302);
		AddItem("kids 2 tubes", 10, 306);
		AddItem("kids 2 tubes", 10, 308);
		AddItem("kids 2 tubes", 10, 312);
		AddItem("kids 2 tubes", 10, 322);
		AddItem("kids 2 tubes", 10, 324);
		AddItem("kids 2 tubes", 10, 357);

		// Level 11: 19 entries in runs of 2, 1, 13 and 3.
		AddItem("kids 2 tubes", 11, 1);
		AddItem("kids 2 tubes", 11, 2);
		
		AddItem("kids 2 tubes", 11, 6);
		
		AddItem("kids 2 tubes", 11, 15);
		AddItem("kids 2 tubes", 11, 52);
		AddItem("kids 2 tubes", 11, 88);
		AddItem("kids 2 tubes", 11, 220);
		AddItem("kids 2 tubes", 11, 258);
		AddItem("kids 2 tubes", 11, 265);
		AddItem("kids 2 tubes", 11, 278);
		AddItem("kids 2 tubes", 11, 290);
		AddItem("kids 2 tubes", 11, 311);
		AddItem("kids 2 tubes", 11, 332);
		AddItem("kids 2 tubes", 11, 375);
		AddItem("kids 2 tubes", 11, 383);
		AddItem("kids 2 tubes", 11, 398);
		
		
		AddItem("kids 2 tubes", 11, 410);
		AddItem("kids 2 tubes", 11, 412);
		AddItem("kids 2 tubes", 11, 413);

		// Level 12: five entries, then 15 after the gap.
		AddItem("kids 2 tubes", 12, 40);
		AddItem("kids 2 tubes", 12, 75);
		AddItem("kids 2 tubes", 12, 82);
		AddItem("kids 2 tubes", 12, 86);
		AddItem("kids 2 tubes", 12, 90);
		
		AddItem("kids 2 tubes", 12, 93);
		AddItem("kids 2 tubes", 12, 95);
		AddItem("kids 2 tubes", 12, 101);
		AddItem("kids 2 tubes", 12, 108);
		AddItem("kids 2 tubes", 12, 121);
		AddItem("kids 2 tubes", 12, 159);
		AddItem("kids 2 tubes", 12, 163);
		AddItem("kids 2 tubes", 12, 173);
		AddItem("kids 2 tubes", 12, 183);
		AddItem("kids 2 tubes", 12, 188);
		AddItem("kids 2 tubes", 12, 209);
		AddItem("kids 2 tubes", 12, 220);
		AddItem("kids 2 tubes", 12, 323);
		AddItem("kids 2 tubes", 12, 325);
		AddItem("kids 2 tubes", 12, 395);

		// Level 13: 20 entries in one run.
		AddItem("kids 2 tubes", 13, 26);
		AddItem("kids 2 tubes", 13, 33);
		AddItem("kids 2 tubes", 13, 49);
		AddItem("kids 2 tubes", 13, 65);
		AddItem("kids 2 tubes", 13, 91);
		AddItem("kids 2 tubes", 13, 96);
		AddItem("kids 2 tubes", 13, 98);
		AddItem("kids 2 tubes", 13, 236);
		AddItem("kids 2 tubes", 13, 245);
		AddItem("kids 2 tubes", 13, 247);
		AddItem("kids 2 tubes", 13, 251);
		AddItem("kids 2 tubes", 13, 263);
		AddItem("kids 2 tubes", 13, 268);
		AddItem("kids 2 tubes", 13, 279);
		AddItem("kids 2 tubes", 13, 340);
		AddItem("kids 2 tubes", 13, 363);
		AddItem("kids 2 tubes", 13, 369);
		AddItem("kids 2 tubes", 13, 377);
		AddItem("kids 2 tubes", 13, 382);
		AddItem("kids 2 tubes", 13, 397);

		// Level 14: runs of 6, 13 and 1, with item 384 last at position 20.
		AddItem("kids 2 tubes", 14, 46);
		AddItem("kids 2 tubes", 14, 55);
		AddItem("kids 2 tubes", 14, 69);
		AddItem("kids 2 tubes", 14, 101);
		AddItem("kids 2 tubes", 14, 195);
		AddItem("kids 2 tubes", 14, 201);
		
		AddItem("kids 2 tubes", 14, 203);
		AddItem("kids 2 tubes", 14, 204);
		AddItem("kids 2 tubes", 14, 205);
		AddItem("kids 2 tubes", 14, 207);
		AddItem("kids 2 tubes", 14, 226);
		AddItem("kids 2 tubes", 14, 267);
		AddItem("kids 2 tubes", 14, 269);
		AddItem("kids 2 tubes", 14, 281);
		AddItem("kids 2 tubes", 14, 282);
		AddItem("kids 2 tubes", 14, 283);
		AddItem("kids 2 tubes", 14, 315);
		AddItem("kids 2 tubes", 14, 327);
		AddItem("kids 2 tubes", 14, 342);
		
		AddItem("kids 2 tubes", 14, 384);

		// Level 15: runs of 4, 12 and 4 entries.
		AddItem("kids 2 tubes", 15, 1);
		AddItem("kids 2 tubes", 15, 15);
		AddItem("kids 2 tubes", 15, 29);
		AddItem("kids 2 tubes", 15, 57);
		
		AddItem("kids 2 tubes", 15, 91);
		AddItem("kids 2 tubes", 15, 100);
		AddItem("kids 2 tubes", 15, 106);
		AddItem("kids 2 tubes", 15, 107);
		AddItem("kids 2 tubes", 15, 108);
		AddItem("kids 2 tubes", 15, 110);
		AddItem("kids 2 tubes", 15, 111);
		AddItem("kids 2 tubes", 15, 112);
		AddItem("kids 2 tubes", 15, 121);
		AddItem("kids 2 tubes", 15, 123);
		AddItem("kids 2 tubes", 15, 148);
		AddItem("kids 2 tubes", 15, 183);
		
		AddItem("kids 2 tubes", 15, 298);
		AddItem("kids 2 tubes", 15, 301);
		AddItem("kids 2 tubes", 15, 321);
		AddItem("kids 2 tubes", 15, 345);

		// Level 16: seven entries, then 13.
		AddItem("kids 2 tubes", 16, 6);
		AddItem("kids 2 tubes", 16, 7);
		AddItem("kids 2 tubes", 16, 86);
		AddItem("kids 2 tubes", 16, 93);
		AddItem("kids 2 tubes", 16, 94);
		AddItem("kids 2 tubes", 16, 96);
		AddItem("kids 2 tubes", 16, 176);
		
		AddItem("kids 2 tubes", 16, 218);
		AddItem("kids 2 tubes", 16, 231);
		AddItem("kids 2 tubes", 16, 244);
		AddItem("kids 2 tubes", 16, 285);
		AddItem("kids 2 tubes", 16, 286);
		AddItem("kids 2 tubes", 16, 289);
		AddItem("kids 2 tubes", 16, 332);
		AddItem("kids 2 tubes", 16, 343);
		AddItem("kids 2 tubes", 16, 347);
		AddItem("kids 2 tubes", 16, 352);
		AddItem("kids 2 tubes", 16, 365);
		AddItem("kids 2 tubes", 16, 409);
		AddItem("kids 2 tubes", 16, 411);

		// Level 17: five entries, then 15.
		AddItem("kids 2 tubes", 17, 12);
		AddItem("kids 2 tubes", 17, 25);
		AddItem("kids 2 tubes", 17, 28);
		AddItem("kids 2 tubes", 17, 44);
		AddItem("kids 2 tubes", 17, 211);
		
		AddItem("kids 2 tubes", 17, 229);
		AddItem("kids 2 tubes", 17, 243);
		AddItem("kids 2 tubes", 17, 262);
		AddItem("kids 2 tubes", 17, 295);
		AddItem("kids 2 tubes", 17, 319);
		AddItem("kids 2 tubes", 17, 321);
		AddItem("kids 2 tubes", 17, 328);
		AddItem("kids 2 tubes", 17, 340);
		AddItem("kids 2 tubes", 17, 341);
		AddItem("kids 2 tubes", 17, 344);
		AddItem("kids 2 tubes", 17, 353);
		AddItem("kids 2 tubes", 17, 363);
		AddItem("kids 2 tubes", 17, 379);
		AddItem("kids 2 tubes", 17, 387);
		AddItem("kids 2 tubes", 17, 402);

		// Level 18: 20 entries. The last four are items 386 to 389 in order.
		AddItem("kids 2 tubes", 18, 10);
		AddItem("kids 2 tubes", 18, 11);
		AddItem("kids 2 tubes", 18, 45);
		AddItem("kids 2 tubes", 18, 48);
		AddItem("kids 2 tubes", 18, 50);
		AddItem("kids 2 tubes", 18, 51);
		AddItem("kids 2 tubes", 18, 53);
		AddItem("kids 2 tubes", 18, 54);
		AddItem("kids 2 tubes", 18, 63);
		AddItem("kids 2 tubes", 18, 66);
		AddItem("kids 2 tubes", 18, 98);
		AddItem("kids 2 tubes", 18, 236);
		AddItem("kids 2 tubes", 18, 246);
		AddItem("kids 2 tubes", 18, 252);
		AddItem("kids 2 tubes", 18, 260);
		AddItem("kids 2 tubes", 18, 283);
		AddItem("kids 2 tubes", 18, 386);
		AddItem("kids 2 tubes", 18, 387);
		AddItem("kids 2 tubes", 18, 388);
		AddItem("kids 2 tubes", 18, 389);

		// Level 19: five entries, then 15.
		AddItem("kids 2 tubes", 19, 6);
		AddItem("kids 2 tubes", 19, 14);
		AddItem("kids 2 tubes", 19, 53);
		AddItem("kids 2 tubes", 19, 64);
		AddItem("kids 2 tubes", 19, 73);
		
		AddItem("kids 2 tubes", 19, 94);
		AddItem("kids 2 tubes", 19, 218);
		AddItem("kids 2 tubes", 19, 247);
		AddItem("kids 2 tubes", 19, 248);
		AddItem("kids 2 tubes", 19, 249);
		AddItem("kids 2 tubes", 19, 255);
		AddItem("kids 2 tubes", 19, 263);
		AddItem("kids 2 tubes", 19, 328);
		AddItem("kids 2 tubes", 19, 343);
		AddItem("kids 2 tubes", 19, 347);
		AddItem("kids 2 tubes", 19, 360);
		AddItem("kids 2 tubes", 19, 364);
		AddItem("kids 2 tubes", 19, 367);
		AddItem("kids 2 tubes", 19, 372);
		AddItem("kids 2 tubes", 19, 411);

		// Level 20, index 19, the last of the 20 levels CreateLevelPack made for this pack: 20
		// entries.
		AddItem("kids 2 tubes", 20, 6);
		AddItem("kids 2 tubes", 20, 80);
		AddItem("kids 2 tubes", 20, 86);
		AddItem("kids 2 tubes", 20, 137);
		AddItem("kids 2 tubes", 20, 168);
		AddItem("kids 2 tubes", 20, 217);
		AddItem("kids 2 tubes", 20, 265);
		AddItem("kids 2 tubes", 20, 269);
		AddItem("kids 2 tubes", 20, 271);
		AddItem("kids 2 tubes", 20, 272);
		AddItem("kids 2 tubes", 20, 274);
		AddItem("kids 2 tubes", 20, 289);
		AddItem("kids 2 tubes", 20, 290);
		AddItem("kids 2 tubes", 20, 294);
		AddItem("kids 2 tubes", 20, 326);
		AddItem("kids 2 tubes", 20, 332);
		AddItem("kids 2 tubes", 20, 334);
		AddItem("kids 2 tubes", 20, 353);
		AddItem("kids 2 tubes", 20, 355);
		AddItem("kids 2 tubes", 20, 367);

		// Kids 3 tubes: each of its ten levels holds 20 entries, 200 for the pack. Level 1 is one
		// run.
		AddItem("kids 3 tubes", 1, 11);
		AddItem("kids 3 tubes", 1, 14);
		AddItem("kids 3 tubes", 1, 45);
		AddItem("kids 3 tubes", 1, 53);
		AddItem("kids 3 tubes", 1, 74);
		AddItem("kids 3 tubes", 1, 90);
		AddItem("kids 3 tubes", 1, 95);
		AddItem("kids 3 tubes", 1, 158);
		AddItem("kids 3 tubes", 1, 180);
		AddItem("kids 3 tubes", 1, 186);
		AddItem("kids 3 tubes", 1, 238);
		AddItem("kids 3 tubes", 1, 253);
		AddItem("kids 3 tubes", 1, 268);
		AddItem("kids 3 tubes", 1, 296);
		AddItem("kids 3 tubes", 1, 302);
		AddItem("kids 3 tubes", 1, 306);
		AddItem("kids 3 tubes", 1, 312);
		AddItem("kids 3 tubes", 1, 348);
		AddItem("kids 3 tubes", 1, 371);
		AddItem("kids 3 tubes", 1, 375);

		// Level 2: 20 entries. Positions 12 to 14 are items 317, 318 and 319.
		AddItem("kids 3 tubes", 2, 36);
		AddItem("kids 3 tubes", 2, 44);
		AddItem("kids 3 tubes", 2, 47);
		AddItem("kids 3 tubes", 2, 112);
		AddItem("kids 3 tubes", 2, 119);
		AddItem("kids 3 tubes", 2, 127);
		AddItem("kids 3 tubes", 2, 206);
		AddItem("kids 3 tubes", 2, 259);
		AddItem("kids 3 tubes", 2, 276);
		AddItem("kids 3 tubes", 2, 284);
		AddItem("kids 3 tubes", 2, 316);
		AddItem("kids 3 tubes", 2, 317);
		AddItem("kids 3 tubes", 2, 318);
		AddItem("kids 3 tubes", 2, 319);
		AddItem("kids 3 tubes", 2, 325);
		AddItem("kids 3 tubes", 2, 349);
		AddItem("kids 3 tubes", 2, 373);
		AddItem("kids 3 tubes", 2, 380);
		AddItem("kids 3 tubes", 2, 387);
		AddItem("kids 3 tubes", 2, 407);

		// Level 3: runs of 12, 2, 1, 4 and 1 entries, 20 in all, ending with item 372.
		AddItem("kids 3 tubes", 3, 50);
		AddItem("kids 3 tubes", 3, 67);
		AddItem("kids 3 tubes", 3, 129);
		AddItem("kids 3 tubes", 3, 131);
		AddItem("kids 3 tubes", 3, 133);
		AddItem("kids 3 tubes", 3, 134);
		AddItem("kids 3 tubes", 3, 136);
		AddItem("kids 3 tubes", 3, 220);
		AddItem("kids 3 tubes", 3, 258);
		AddItem("kids 3 tubes", 3, 278);
		AddItem("kids 3 tubes", 3, 290);
		AddItem("kids 3 tubes", 3, 315);
		
		AddItem("kids 3 tubes", 3, 320);
		AddItem("kids 3 tubes", 3, 348);
		
		AddItem("kids 3 tubes", 3, 351);
		
		AddItem("kids 3 tubes", 3, 355);
		AddItem("kids 3 tubes", 3, 356);
		AddItem("kids 3 tubes", 3, 367);
		AddItem("kids 3 tubes", 3, 370);
		
		AddItem("kids 3 tubes", 3, 372);

		// Level 4: seven runs, 20 entries, ending with item 395.
		AddItem("kids 3 tubes", 4, 40);
		AddItem("kids 3 tubes", 4, 76);
		AddItem("kids 3 tubes", 4, 173);
		AddItem("kids 3 tubes", 4, 178);
		AddItem("kids 3 tubes", 4, 181);
		AddItem("kids 3 tubes", 4, 184);
		AddItem("kids 3 tubes", 4, 187);
		AddItem("kids 3 tubes", 4, 188);
		AddItem("kids 3 tubes", 4, 191);
		AddItem("kids 3 tubes", 4, 205);
		AddItem("kids 3 tubes", 4, 211);
		
		AddItem("kids 3 tubes", 4, 220);
		AddItem("kids 3 tubes", 4, 265);
		
		AddItem("kids 3 tubes", 4, 272);
		
		AddItem("kids 3 tubes", 4, 280);
		AddItem("kids 3 tubes", 4, 284);
		
		AddItem("kids 3 tubes", 4, 291);
		
		AddItem("kids 3 tubes", 4, 348);
		AddItem("kids 3 tubes", 4, 362);
		
		AddItem("kids 3 tubes", 4, 395);

		// Level 5: 19 entries, then item 372 at position 20; item 372 also ends level 3.
		AddItem("kids 3 tubes", 5, 19);
		AddItem("kids 3 tubes", 5, 90);
		AddItem("kids 3 tubes", 5, 139);
		AddItem("kids 3 tubes", 5, 163);
		AddItem("kids 3 tubes", 5, 236);
		AddItem("kids 3 tubes", 5, 238);
		AddItem("kids 3 tubes", 5, 240);
		AddItem("kids 3 tubes", 5, 241);
		AddItem("kids 3 tubes", 5, 247);
		AddItem("kids 3 tubes", 5, 252);
		AddItem("kids 3 tubes", 5, 256);
		AddItem("kids 3 tubes", 5, 257);
		AddItem("kids 3 tubes", 5, 258);
		AddItem("kids 3 tubes", 5, 260);
		AddItem("kids 3 tubes", 5, 261);
		AddItem("kids 3 tubes", 5, 262);
		AddItem("kids 3 tubes", 5, 263);
		AddItem("kids 3 tubes", 5, 264);
		AddItem("kids 3 tubes", 5, 279);
		
		
		AddItem("kids 3 tubes", 5, 372);

		// Level 6: runs of 3, 10 and 7 entries.
		AddItem("kids 3 tubes", 6, 3);
		AddItem("kids 3 tubes", 6, 34);
		AddItem("kids 3 tubes", 6, 36);
		
		AddItem("kids 3 tubes", 6, 37);
		AddItem("kids 3 tubes", 6, 42);
		AddItem("kids 3 tubes", 6, 43);
		AddItem("kids 3 tubes", 6, 99);
		AddItem("kids 3 tubes", 6, 113);
		AddItem("kids 3 tubes", 6, 114);
		AddItem("kids 3 tubes", 6, 115);
		AddItem("kids 3 tubes", 6, 116);
		AddItem("kids 3 tubes", 6, 125);
		AddItem("kids 3 tubes", 6, 137);
		
		AddItem("kids 3 tubes", 6, 269);
		AddItem("kids 3 tubes", 6, 271);
		AddItem("kids 3 tubes", 6, 272);
		AddItem("kids 3 tubes", 6, 273);
		AddItem("kids 3 tubes", 6, 274);
		AddItem("kids 3 tubes", 6, 275);
		AddItem("kids 3 tubes", 6, 334);

		// Level 7: runs of 6, 5, 1 and 8 entries.
		AddItem("kids 3 tubes", 7, 23);
		AddItem("kids 3 tubes", 7, 31);
		AddItem("kids 3 tubes", 7, 35);
		AddItem("kids 3 tubes", 7, 59);
		AddItem("kids 3 tubes", 7, 185);
		AddItem("kids 3 tubes", 7, 187);
		
		AddItem("kids 3 tubes", 7, 216);
		AddItem("kids 3 tubes", 7, 224);
		AddItem("kids 3 tubes", 7, 243);
		AddItem("kids 3 tubes", 7, 245);
		AddItem("kids 3 tubes", 7, 261);
		
		AddItem("kids 3 tubes", 7, 319);
		
		AddItem("kids 3 tubes", 7, 324);
		AddItem("kids 3 tubes", 7, 333);
		AddItem("kids 3 tubes", 7, 351);
		AddItem("kids 3 tubes", 7, 356);
		AddItem("kids 3 tubes", 7, 363);
		AddItem("kids 3 tubes", 7, 365);
		AddItem("kids 3 tubes", 7, 374);
		AddItem("kids 3 tubes", 7, 378);

		// Level 8: 16 entries, item 386 at position 17, then items 389, 396 and 409.
		AddItem("kids 3 tubes", 8, 7);
		AddItem("kids 3 tubes", 8, 71);
		AddItem("kids 3 tubes", 8, 174);
		AddItem("kids 3 tubes", 8, 208);
		AddItem("kids 3 tubes", 8, 212);
		AddItem("kids 3 tubes", 8, 224);
		AddItem("kids 3 tubes", 8, 225);
		AddItem("kids 3 tubes", 8, 258);
		AddItem("kids 3 tubes", 8, 286);
		AddItem("kids 3 tubes", 8, 289);
		AddItem("kids 3 tubes", 8, 292);
		AddItem("kids 3 tubes", 8, 303);
		AddItem("kids 3 tubes", 8, 318);
		AddItem("kids 3 tubes", 8, 324);
		AddItem("kids 3 tubes", 8, 358);
		AddItem("kids 3 tubes", 8, 383);
		
		AddItem("kids 3 tubes", 8, 386);
		
		AddItem("kids 3 tubes", 8, 389);
		AddItem("kids 3 tubes", 8, 396);
		AddItem("kids 3 tubes", 8, 409);

		// Level 9: 20 entries in one run.
		AddItem("kids 3 tubes", 9, 4);
		AddItem("kids 3 tubes", 9, 72);
		AddItem("kids 3 tubes", 9, 133);
		AddItem("kids 3 tubes", 9, 154);
		AddItem("kids 3 tubes", 9, 188);
		AddItem("kids 3 tubes", 9, 189);
		AddItem("kids 3 tubes", 9, 213);
		AddItem("kids 3 tubes", 9, 218);
		AddItem("kids 3 tubes", 9, 230);
		AddItem("kids 3 tubes", 9, 265);
		AddItem("kids 3 tubes", 9, 283);
		AddItem("kids 3 tubes", 9, 295);
		AddItem("kids 3 tubes", 9, 296);
		AddItem("kids 3 tubes", 9, 297);
		AddItem("kids 3 tubes", 9, 298);
		AddItem("kids 3 tubes", 9, 300);
		AddItem("kids 3 tubes", 9, 315);
		AddItem("kids 3 tubes", 9, 333);
		AddItem("kids 3 tubes", 9, 345);
		AddItem("kids 3 tubes", 9, 395);

		// Level 10: 20 entries, the last level entries built before the cactus paths.
		AddItem("kids 3 tubes", 10, 14);
		AddItem("kids 3 tubes", 10, 16);
		AddItem("kids 3 tubes", 10, 66);
		AddItem("kids 3 tubes", 10, 77);
		AddItem("kids 3 tubes", 10, 78);
		AddItem("kids 3 tubes", 10, 79);
		AddItem("kids 3 tubes", 10, 85);
		AddItem("kids 3 tubes", 10, 90);
		AddItem("kids 3 tubes", 10, 91);
		AddItem("kids 3 tubes", 10, 163);
		AddItem("kids 3 tubes", 10, 168);
		AddItem("kids 3 tubes", 10, 169);
		AddItem("kids 3 tubes", 10, 188);
		AddItem("kids 3 tubes", 10, 233);
		AddItem("kids 3 tubes", 10, 241);
		AddItem("kids 3 tubes", 10, 245);
		AddItem("kids 3 tubes", 10, 278);
		AddItem("kids 3 tubes", 10, 280);
		AddItem("kids 3 tubes", 10, 346);
		AddItem("kids 3 tubes", 10, 374);
		
		
		// Cactus paths are kept apart from the level packs and are inserted only by
		// AddCactusesToLevelItems and AddCactusToFirstIndex. Each one contains "cactus", the text
		// CanInsertCactus searches for, so a new cactus path must keep that word.
		AddCactus("Textures/flying_objects/cactus/1 cactus");
		AddCactus("Textures/flying_objects/cactus/2 cactus");
		AddCactus("Textures/flying_objects/cactus/3 cactus");
	}
	
	public static string GetItemName(int itemNumber)
	{
		// The indexer throws KeyNotFoundException for a number BuildItemCache never added, such as
		// 120, so a bad number in an AddItem call stops Init with that exception.
		return s_ItemNames[itemNumber];
	}
	
	/// <summary>
	/// Generates items for current level. If fastMode is true, level generates
	/// only limited count of items.
	/// </summary>
	public static void GenerateRandomlyItems(string levelPackName, int level, bool fastMode)
	{
		// The level definition supplies the item counts and s_LevelPacks supplies the entries.
		// Both take the 1-based level number, which becomes list index level - 1 on the next line,
		// so level 0 gives index -1, which List rejects.
		CLevelDefinition levelDef = CLevelDefinitions.GetLevelDefinition(levelPackName, level);
		List<string> levelDefinition = s_LevelPacks[levelPackName][level-1];
		
		// fastMode only chooses which of the definition's two counts is used; both go through the
		// same capping below.
		int itemsCount = fastMode ? levelDef.GetFastItemCount() : levelDef.GetItemCount();
		
		// A positive count caps the draw at the list size, and zero or a negative value means
		// every entry is used. On a 25-entry level, a count of 10 gives 10, a count of 40 gives
		// 25, and a count of 0 gives 25. An empty level gives 0, so the loop is skipped and the
		// list stays empty.
		int itemNumber = itemsCount > 0 ? Mathf.Min(itemsCount, levelDefinition.Count) : levelDefinition.Count;

		// One flag per slot. Only indexes 0 to itemNumber - 1 exist, so only the first itemNumber
		// entries of the level can ever be picked.
		bool[] itemPresent = new bool[itemNumber]; 
		// Saved before the loop, because the loop counts itemNumber down to zero but still needs
		// the original size as the random range.
		s_LevelItemsCount = itemNumber;
		// Clearing drops the previous level's items, including any cactuses or tutorial items
		// inserted into it.
		s_RandomlyItems.Clear();
		
		// Each pass takes one slot not yet used. With exactly itemNumber slots and itemNumber
		// passes, every one of the first itemNumber entries ends up in the list exactly once, and
		// only their order is random. For example, a count of 10 on 2 tubes level 1 gives items
		// 54, 236, 301, 62, 64, 66, 70, 71, 76 and 77 in some order.
		while(itemNumber > 0){
			// Unity's integer Random.Range excludes the upper bound, so indexes run from 0 to
			// s_LevelItemsCount - 1.
			int randIndex = Random.Range(0, s_LevelItemsCount);
			// Draws again until an unused slot comes up. At least one slot stays unused while
			// itemNumber is above zero, so the loop ends. The last pick, with one free slot out of
			// s_LevelItemsCount, needs the most draws on average.
			while(itemPresent[randIndex])
			{
				randIndex = Random.Range(0, s_LevelItemsCount);
			}
			// Draw order becomes list order, and GetLevelItem returns items by that index. If a
			// level lists the same path twice, the two copies take separate slots, so both can be
			// added.
			s_RandomlyItems.Add(levelDefinition[randIndex]);
			itemPresent[randIndex] = true;
			itemNumber--;
		}
	}
	
	/// <summary>
	/// Add cactus at random position in level. Don't add behind tutorial items or on
	/// the first three posts.
	/// </summary>
	public static void AddCactusesToLevelItems(int count){
		// Call this after GenerateRandomlyItems, which sets s_LevelItemsCount and fills the list
		// this inserts into. Each pass inserts one cactus and raises the count, so later passes
		// can reach positions the earlier ones pushed back.
		for(int i = 0; i < count; i++){
			// One of the three cactus paths added in LoadTextures, chosen independently on each
			// pass, so the same cactus can appear more than once.
			int randCactusIndex = Random.Range(0, s_CactusesNames.Count);
			int randCactusPosition = 0;
			
			// Draws again until a position has no cactus at it or beside it; the loop ends only
			// when such a position is drawn, so the level needs room for every requested cactus.
			// Example: 10 items with one cactus already inserted at 5 gives a count of 11 and a
			// range of 3 to 9. Positions 4, 5 and 6 are refused; 3, 7, 8 and 9 are accepted.
			do{
				// Positions 3 to s_LevelItemsCount - 2, since the upper bound is exclusive. This
				// keeps a cactus out of the first three slots and off the last one; with 10 items
				// the range is 3 to 8. Because the list is never shorter than s_LevelItemsCount,
				// index + 1 in CanInsertCactus stays inside it.
				randCactusPosition = Random.Range(3, s_LevelItemsCount - 1);
			}
			while(!CanInsertCactus(randCactusPosition));
			
			// Insert shifts the item at that position and every later item back one place, so no
			// level item is lost.
			s_RandomlyItems.Insert(randCactusPosition, s_CactusesNames[randCactusIndex]);
			// Keeps the count equal to generated items plus inserted cactuses, so
			// GetLevelItemsCount includes them and the next pass can reach the new last slot.
			s_LevelItemsCount++;
		}
	}
	
	public static void AddCactusToFirstIndex()
	{
		// Puts a random cactus at slot 0 with no neighbour check and no count update, so
		// GetLevelItemsCount does not include it and every other item moves back one place.
		int randCactusIndex = Random.Range(0, s_CactusesNames.Count);
		s_RandomlyItems.Insert(0, s_CactusesNames[randCactusIndex]);
	}
	
	public static void AddTimeWarpTutorial()
	{
		// Inserting at slot 0 pushes everything back one place and leaves s_LevelItemsCount
		// unchanged. If AddHintTutorial also runs, whichever method is called last ends up first.
		s_RandomlyItems.Insert(0, c_SpecialItemTimeWarp);
	}
	
	public static void AddHintTutorial()
	{
		// The same front insertion as AddTimeWarpTutorial, using the hint path, with the same
		// effect on order and count.
		s_RandomlyItems.Insert(0, c_SpecialItemHint);
	}
	
	/// <summary>
	/// We should not insert cactus next to another cactus.
	/// </summary>
	private static bool CanInsertCactus(int index){
		// Insert at index puts the new cactus between the current index - 1 and index items. The
		// check refuses a cactus at either of those and also at index + 1, which would end up two
		// places after the new one, so cactuses are never adjacent. Index must be at least 1 and
		// index + 1 below Count; AddCactusesToLevelItems passes only 3 or more, which meets both
		// conditions. Matching is by substring, so any path containing "cactus" counts.
		if(s_RandomlyItems[index-1].Contains("cactus") || s_RandomlyItems[index].Contains("cactus") || s_RandomlyItems[index+1].Contains("cactus")){
			return false;
		}
		return true;
	}
	
	public static string GetLevelItem(int index)
	{
		// An index at or past the end returns null instead of throwing; a negative index still
		// throws ArgumentOutOfRangeException from the list. Front insertions lengthen the list
		// without raising GetLevelItemsCount, so reading indexes 0 to GetLevelItemsCount - 1 can
		// miss the last entries.
		if(index >= s_RandomlyItems.Count)
		{
			return null;
		}
		return s_RandomlyItems[index];
	}
	
	public static int GetLevelItemsCount()
	{
		// Counts generated items plus cactuses from AddCactusesToLevelItems, but not tutorial
		// items or the first-index cactus. Example: 10 generated items, 2 cactuses and one hint
		// tutorial give 12, while the list holds 13.
		return s_LevelItemsCount;
	}
	
	public static int GetLevelPackItemsCount(string levelPack){
		// An unknown pack name throws KeyNotFoundException.
		List<List<string>> pack = s_LevelPacks[levelPack];
		
		int count = 0;
		// Sums the size of every level, empty ones included: 250 for 2 tubes, 60 for 7 tubes, and
		// 0 for SuddenDeath until SetItemsForSuddenDeath fills it. This is the total stored, not
		// the number drawn for any level.
		foreach(List<string> lvl in pack){
			count += lvl.Count;
		}
		return count;
	}
	
	public static void SetItemsForSuddenDeath(string sourceLvlPack, int sourceLvl, int targetLvl){
		// Both level numbers are 1-based, and targetLvl must be between 1 and 5, the SuddenDeath
		// levels CreateLevelPack made. An unknown source pack throws KeyNotFoundException.
		List<string> sourceLevel = s_LevelPacks[sourceLvlPack][sourceLvl - 1];
		List<List<string>> suddenDeath = s_LevelPacks["SuddenDeath"];
		
		// Clearing first makes a repeated call replace the target level rather than add to it. If
		// the source is the same SuddenDeath level, the clear also empties the source, so the
		// level ends up empty.
		suddenDeath[targetLvl - 1].Clear();
		// Copies the string references into the target's own list, so later changes to one list do
		// not affect the other. GenerateRandomlyItems then reads SuddenDeath like any other pack.
		for(int i = 0; i < sourceLevel.Count; i++){
			suddenDeath[targetLvl - 1].Add(sourceLevel[i]);
		}
	}
	
	public static string GetSpecialItem(ESpecialItemType type){
		// Maps the three handled types to their path constants; any other value returns an empty
		// string, not null.
		switch(type){
		case ESpecialItemType.REPAIR:
			return c_SpecialItemRepair;
		case ESpecialItemType.TIMEWARP:
			return c_SpecialItemTimeWarp;
		case ESpecialItemType.HINT:
			return c_SpecialItemHint;
		default:
			return string.Empty;
		}
	}
	
	/******* Helper methods *******/ 
	private static void AddItem(string levelPackName, int level, int itemNumber)
	{
		// Builds the full path from the folder prefix and the looked-up name; item 45 becomes
		// "Textures/flying_objects/45 blue long cloth fashion men two legs dress". An unknown
		// number throws KeyNotFoundException here.
		string itemName = "Textures/flying_objects/" + GetItemName(itemNumber);
		// The pack must already exist from CreateLevelPack, and the level number is 1-based
		// against that pack's preset lists.
		List<List<string>> pack = s_LevelPacks[levelPackName];
		// Appends, so the order of calls sets each item's position in the level, and
		// GenerateRandomlyItems uses that position to decide what a short draw can contain.
		pack[level - 1].Add(itemName);
	}
	
	private static void CreateLevelPack(string name, int levelsCount){
		// Creates one empty list per level in advance, so AddItem and SetItemsForSuddenDeath can
		// index by level - 1 without creating lists.
		List<List<string>> levelPack = new List<List<string>>();
		for(int i = 0; i < levelsCount; i++){
			levelPack.Add(new List<string>());
		}
		// Dictionary.Add rejects a repeated pack name with ArgumentException.
		s_LevelPacks.Add(name, levelPack);
	}
	
	private static void AddCactus(string name){
		// Order here only decides which index points to which cactus; each cactus is equally
		// likely to be drawn.
		s_CactusesNames.Add(name);
	}
}
