/*
 * Supplies a random default player name. UILobby uses it to prefill the username field when the
 * lobby starts.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public static class Nicknames
    {
        /// <summary>
        /// Several entries repeat, so a name listed three times is drawn three times as often as a
        /// name listed once. Each draw is independent, so two players can receive the same name.
        /// </summary>
        private static string[] playerNames = new[] {"Bibliokiller","CrystalRage","Daybreak","Slyrack","Indira","MsMittens","AnarKiss","Chinaplate","TestRobot","Deadlight","LiesLiesLies","PandoraBox","OrangeGlade","Tweedlex","NeoToad","BizzyBee","SepiaTone","Marling","Pheasant","Heliotopia","Helixo","Aurilau","Quern","Pheasant","Pilar","AstroBoy","Palpebral","Serafim","Warlockk","BizzyBee","PseduoChick","Protesian","PlushTush","AstraGirl","RumpleThump","Morello","SlitherTuft","PigPaddle","Indium","WrittenWord","Explosssive","Prysm","Margary","WhistleStop","MiGrain","Rigamarole","Opally","BBGun","DadOfTheDead","Aurilau","Gigadude","Minkx","TrueFate","Bibliokiller","Nessundorma","Pelfox","Hedonist","SepiaTone","SmokinGun","PowerGrab","TommyGun","OwlChick","Klaxxon","Serafim","Incubus","Slaughterhaus","AnarKiss","Mildewed","Redemptor","MarcAntony","Aurilau","Valance","PigPaddle","Maggotta","Deadlight","SableCat","HoltHamlet","Minkx","Palpebral","Helixo","TommyGun","Dinotrex","Reformer","CatInHat","RowanTree","BlueLagoon","Belting","Nessundorma","AttackAttack","DriveTime","Ouster","AgentLost","Possumiss","GrownMan","Pralltiller","MutantFate","Belting","HereSheIs","DadOfTheDead","SmokinGun","Assaultive","Reformer","Regicide","RadishRush","Profusser","Seismology","Morello","Opally","Willowisp","Chinaplate","Prysm","Warlockk","Cothurnal","Megalith","Succotash","MuttonChops","Dreadlight","SableCat","KaboomView","NoLagHere","Friezer","Ultralex","Incubus","NarrowVictory","Overseer","Parley","Crazywar","Mildewed","SepiaTone","Indira","Firepoint","BloodSoul","AstroBoy","HeroineIsm","SaffronYellow","CrosStorm","KookSpook","LlamaDrama","Bibliokiller","Incandescent","SlitherTuft","Kittywake","Aurilau","NemeanLion","WildGirl","LiesLiesLies","SandySun","KrakenBite","CitarNosis","ParaEagle","LlamaDrama","PrincePle","KnuckleDust","Minkx","Backrod","Miniscus","Astropower","WrittenWord","HeroIce","Belizard","KnuckleDust","SirenSong","Emberglaze","Minkx","Dreadlight","Pilar","Morello","Trilemma","Blacklight","NightLady","Chronal","Aexetan","Minkx","NoLagHere","Opulence","LusterBunny","RumpleThump","ZetanChamp","AgentLost","Daybreak"}; 
        public static string GetRandomName ()
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Length-1. It uses Unity's global random state, unlike the seeded UILobby.Shuffle.
            return playerNames[Random.Range(0, playerNames.Length)];
        }
    }
}
