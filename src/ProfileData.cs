/*
 * Builds cross-section objects from the Tekla Structures profile catalog for model parts and
 * caches them by profile string. GetPartProfile looks the part's profile up in the catalog, picks
 * a shape class by catalog profile type and copies dimensions into it through the GetValue
 * extension, which finds a catalog parameter by its symbol.
 */
using System;
using System.Collections.Generic;

using Tekla.Structures.Model;
using Tekla.Structures.Dialog;
using Tekla.Structures.Catalogs;

using prof = AC.Applications.StruWalker.Controls.Profiles;

namespace BIMReview
{
  internal class ProfileData
  {
    #region Fields 
    
    /// <summary>
    /// Keyed by the part's raw profile string and shared by every call on this instance.
    /// </summary>
    internal Dictionary<string, prof.Profile> Cache;
    
    #endregion
    
    #region Constructors
    
    internal ProfileData()
    {
      Cache = new Dictionary<string, prof.Profile>();
    }
    
    #endregion
    
    #region Methods

    internal prof.Profile GetPartProfile(Part part, string profileName = null)
    {
      prof.Profile result = null;

      // A hit returns the object built on the first call, whatever profileName is passed now.
      if(Cache.TryGetValue(part.Profile.ProfileString, out result))
      {
        return result;
      }

      if(string.IsNullOrWhiteSpace(profileName))
      {
        // Only when no name is given: the profile string converted to current units becomes the
        // name of the new shape.
        ProfileConversion.ConvertToCurrentUnits(part.Profile.ProfileString, ref profileName);
      }

      var libraryProfileItem = new LibraryProfileItem();

      // The catalog lookup uses the raw profile string, not the converted name.
      libraryProfileItem.Select(part.Profile.ProfileString);

      switch(libraryProfileItem.ProfileItemType)
      {
        case ProfileItem.ProfileItemTypeEnum.PROFILE_I:

          {
            var ibeamProfile = new prof.IProfile(profileName);
            
            ibeamProfile.Width          = libraryProfileItem.GetValue("b");
            ibeamProfile.Depth          = libraryProfileItem.GetValue("h");
            ibeamProfile.WebThickness   = libraryProfileItem.GetValue("s");
            ibeamProfile.FlangeThickness= libraryProfileItem.GetValue("t");
            ibeamProfile.FilletRadius   = libraryProfileItem.GetValue("r1");
            ibeamProfile.FlangeEdgeRadius   = libraryProfileItem.GetValue("r2");
            ibeamProfile.FlangeSlope   = libraryProfileItem.GetValue("fs");

            Cache.Add(part.Profile.ProfileString, ibeamProfile);

            return ibeamProfile;
          }

        case ProfileItem.ProfileItemTypeEnum.PROFILE_U:
        // U and C catalog types both become a UProfile with the same parameter mapping.
        case ProfileItem.ProfileItemTypeEnum.PROFILE_C:
          {
            var channelProfile = new prof.UProfile(profileName);
            
            channelProfile.FlangeWidth   = libraryProfileItem.GetValue("b");
            channelProfile.Depth          = libraryProfileItem.GetValue("h");
            channelProfile.WebThickness   = libraryProfileItem.GetValue("s");
            channelProfile.FlangeThickness= libraryProfileItem.GetValue("t");
            channelProfile.FilletRadius   = libraryProfileItem.GetValue("r1");
            channelProfile.EdgeRadius   = libraryProfileItem.GetValue("r2");
            channelProfile.FlangeSlope   = libraryProfileItem.GetValue("fs");

            Cache.Add(part.Profile.ProfileString, channelProfile);

            return channelProfile;
          }
    
        case ProfileItem.ProfileItemTypeEnum.PROFILE_T:
          {
            var tProfile = new prof.TProfile(profileName);
            
            tProfile.Depth           = libraryProfileItem.GetValue("h");
            tProfile.FlangeWidth      = libraryProfileItem.GetValue("b");
            tProfile.WebThickness    = libraryProfileItem.GetValue("s");
            tProfile.FlangeThickness = libraryProfileItem.GetValue("t");
            tProfile.FilletRadius    = libraryProfileItem.GetValue("r1");
            tProfile.FlangeEdgeRadius    = libraryProfileItem.GetValue("r2");
            tProfile.FlangeSlope    = libraryProfileItem.GetValue("fs");

            Cache.Add(part.Profile.ProfileString, tProfile);

            return tProfile;
          }

        case ProfileItem.ProfileItemTypeEnum.PROFILE_L:
          {
            var angleProfile = new prof.LProfile(profileName);
            
            angleProfile.Depth           = libraryProfileItem.GetValue("h");
            angleProfile.Width      = libraryProfileItem.GetValue("b");
            // Angles read their thickness from "t1" rather than "t".
            angleProfile.Thickness    = libraryProfileItem.GetValue("t1");
            angleProfile.FilletRadius    = libraryProfileItem.GetValue("r1");
            angleProfile.EdgeRadius    = libraryProfileItem.GetValue("r2");

            Cache.Add(part.Profile.ProfileString, angleProfile);

            return angleProfile;
          }
      
        case ProfileItem.ProfileItemTypeEnum.PROFILE_P:
          {
            var rhsProfile = new prof.RHSProfile(profileName);
            
            rhsProfile.Height          = libraryProfileItem.GetValue("h");
            rhsProfile.Width    = libraryProfileItem.GetValue("b");
            // A missing "b" reads as 0 and the tube is treated as square, e.g. h 100 with no b
            // gives width 100.
            if(rhsProfile.Width == 0)
            {
              rhsProfile.Width = rhsProfile.Height;
            }
            rhsProfile.Thickness   = libraryProfileItem.GetValue("t");
            rhsProfile.OuterFilletRadius   = libraryProfileItem.GetValue("r");
            // Inner radius is outer radius less wall thickness, floored at zero: r 10, t 6 gives
            // 4; r 5, t 6 gives 0.
            rhsProfile.InnerFilletRadius   = Math.Max(rhsProfile.OuterFilletRadius - rhsProfile.Thickness, 0);

            Cache.Add(part.Profile.ProfileString, rhsProfile);

            return rhsProfile;
          }

        case ProfileItem.ProfileItemTypeEnum.PROFILE_PD:
          {
        
            var chsProfile = new prof.CHSProfile(profileName);
            
            // The catalog gives the diameter, so d 168.3 gives an outer radius of 84.15.
            chsProfile.OuterRadius          = 0.5 * libraryProfileItem.GetValue("d");
            chsProfile.Thickness    = libraryProfileItem.GetValue("t");

            Cache.Add(part.Profile.ProfileString, chsProfile);

            return chsProfile;
          }

        default:
          // Other profile types yield null and are not cached, so each later call for them repeats
          // the catalog lookup.
          return null;
      }

    }
    
    # endregion
  }

  internal static class LibraryProfileItemEx
  {
    /// <summary>
    /// Linear scan returning the first parameter whose symbol matches exactly; an absent symbol
    /// returns 0, so callers can't tell it from a real zero.
    /// </summary>
    internal static double GetValue(this LibraryProfileItem profileItem, string parameterName)
    {
      foreach(var parameter in profileItem.aProfileItemParameters)
      {
        if(parameter.Symbol == parameterName)
        {
          return parameter.Value;
        }
      }
      
      return 0;
    }
  }
}
