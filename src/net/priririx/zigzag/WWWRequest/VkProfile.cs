/*
 * Converts a player profile to and from a JSON object using MiniJSON's Json class. Serialize
 * writes each stored property under a fixed snake_case key, with booleans as 1 or 0. The
 * dictionary overload of Deserialize reads the same keys back. The string and object overloads
 * only cast their input to a dictionary and pass it on, so all three overloads share one key
 * mapping.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;
using net.priririx.zigzag.WWWRequest;

namespace net.priririx.zigzag.WWWRequest
{
    public class VkProfile
    {

        public long VkId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AvatarLink { get; set; }

        /// <summary>
        /// Avatar is neither written nor read by the conversion methods, so a deserialized profile
        /// has it null.
        /// </summary>
        public Sprite Avatar { get; set; }

        public bool IsMemberOurGameGroup { get; set; }

        public bool IsMemberVkGameGroup { get; set; }

        public int BestScore { get; set; }

        /// <summary>
        /// This value is stored under the key "current_player_id", not under a template key.
        /// </summary>
        public int CurrentTemplateId { get; set; }

        /// <summary>
        /// Both purchase strings pass through as opaque text; nothing here parses them.
        /// </summary>
        public string BuyPlayerTemplates { get; set; }

        public string BuyGameTemplates { get; set; }

        public bool IsBuyNoAds { get; set; }

        public int TotalMoney { get; set; }

        public static string Serialize(VkProfile vkProfile)
        {
            // Add throws on a duplicate key, so a new field needs a key not used yet.
            Dictionary<string, object> rd = new Dictionary<string, object>();
            rd.Add("id", vkProfile.VkId);
            rd.Add("first_name", vkProfile.FirstName);
            rd.Add("last_name", vkProfile.LastName);
            rd.Add("photo_200", vkProfile.AvatarLink);
            rd.Add("best_score", vkProfile.BestScore);
            // For example, IsBuyNoAds true becomes "is_buy_no_ads":1; Deserialize reads it back by
            // comparing with 1.
            rd.Add("is_buy_no_ads", vkProfile.IsBuyNoAds ? 1 : 0);
            rd.Add("is_member_our_group", vkProfile.IsMemberOurGameGroup ? 1 : 0);
            rd.Add("is_member_vk_game_group", vkProfile.IsMemberVkGameGroup ? 1 : 0);
            rd.Add("current_player_id", vkProfile.CurrentTemplateId);
            rd.Add("buy_player_templates", vkProfile.BuyPlayerTemplates);
            rd.Add("buy_game_templates", vkProfile.BuyGameTemplates);
            rd.Add("total_money", vkProfile.TotalMoney);
            return Json.Serialize(rd);
        }

        public static VkProfile Deserialize(Dictionary<string, object> vkProfileDict)
        {
            // Missing keys leave the defaults, so {"id":5} yields VkId 5, null names, BestScore 0
            // and false flags.
            VkProfile vkProfile = new VkProfile();

            object id;
            // vkProfileDict must not be null; a null dictionary makes this first lookup throw.
            if (vkProfileDict.TryGetValue("id", out id))
            {
                // Convert accepts whatever boxed type the parser produced, such as a long or the
                // numeric string "42".
                vkProfile.VkId = Convert.ToInt64(id);
            }

            object firstName;
            if (vkProfileDict.TryGetValue("first_name", out firstName))
            {
                // Convert.ToString turns a JSON null stored under the key into an empty string,
                // not null.
                vkProfile.FirstName = Convert.ToString(firstName);
            }

            object lastName;
            if (vkProfileDict.TryGetValue("last_name", out lastName))
            {
                vkProfile.LastName = Convert.ToString(lastName);
            }

            object avatarLink;
            if (vkProfileDict.TryGetValue("photo_200", out avatarLink))
            {
                vkProfile.AvatarLink = Convert.ToString(avatarLink);
            }

            object bestScore;
            if (vkProfileDict.TryGetValue("best_score", out bestScore))
            {
                // A value outside the int range, such as 3000000000, makes Convert.ToInt32 throw
                // an OverflowException.
                vkProfile.BestScore = Convert.ToInt32(bestScore);
            }

            object isBuyNoAds;
            if (vkProfileDict.TryGetValue("is_buy_no_ads", out isBuyNoAds))
            {
                // Any value other than 1, such as 0 or 2, reads as false.
                vkProfile.IsBuyNoAds = Convert.ToInt32(isBuyNoAds) == 1;
            }

            object isMemberOurGameGroup;
            if (vkProfileDict.TryGetValue("is_member_our_group", out isMemberOurGameGroup))
            {
                vkProfile.IsMemberOurGameGroup = Convert.ToInt32(isMemberOurGameGroup) == 1;
            }

            object isMemberVkGameGroup;
            if (vkProfileDict.TryGetValue("is_member_vk_game_group", out isMemberVkGameGroup))
            {
                vkProfile.IsMemberVkGameGroup = Convert.ToInt32(isMemberVkGameGroup) == 1;
            }

            object currentTemplateId;
            if (vkProfileDict.TryGetValue("current_player_id", out currentTemplateId))
            {
                // A JSON null under this key converts to 0.
                vkProfile.CurrentTemplateId = Convert.ToInt32(currentTemplateId);
            }

            object buyPlayerTemplates;
            if (vkProfileDict.TryGetValue("buy_player_templates", out buyPlayerTemplates))
            {
                vkProfile.BuyPlayerTemplates = Convert.ToString(buyPlayerTemplates);
            }

            object buyGameTemplates;
            if (vkProfileDict.TryGetValue("buy_game_templates", out buyGameTemplates))
            {
                vkProfile.BuyGameTemplates = Convert.ToString(buyGameTemplates);
            }

            object totalMoney;
            if (vkProfileDict.TryGetValue("total_money", out totalMoney))
            {
                vkProfile.TotalMoney = Convert.ToInt32(totalMoney);
            }
            return vkProfile;
        }

        public static VkProfile Deserialize(string jsonValue)
        {
            // If the parsed value is not a JSON object, the as cast yields null, which the
            // dictionary overload then rejects.
            Dictionary<string, object> vkProfileDict = Json.Deserialize(jsonValue) as Dictionary<string, object>;
            return Deserialize(vkProfileDict);
        }

        public static VkProfile Deserialize(object obj)
        {
            // Takes an already parsed value; anything other than a Dictionary<string, object>
            // becomes null before it is passed on.
            Dictionary<string, object> vkProfileDict = obj as Dictionary<string, object>;
            return Deserialize(vkProfileDict);
        }
    }
}
