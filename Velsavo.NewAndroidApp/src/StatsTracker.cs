/*
 * Reports app performance timings and feature-quality results to the server through
 * WebDataRequestHandler, sending MainActivity.authentication with each request. Each method builds
 * its own handler and converts its enum arguments to their underlying numeric types. Every
 * exception is caught and only its message is logged at debug level, so reporting never throws to
 * the caller. The nested enums hold the numeric codes that are sent.
 */
using Android.Util;
using System;

namespace Velsavo.NewAndroidApp
{
    public static class StatsTracker
    {
        public static readonly string TAG = "StatsTracker";
                                                        

        public static void TrackAppPerformance(int userNumber, LoadingActivityType type, DateTime startTime, DateTime endTime)
        {
            try
            {
                var client = new WebDataRequestHandler();

                // The duration is sent in seconds between the two given times, and the platform is
                // always "Android".
                client.TrackAppPerformanceRequest(userNumber, (byte) type, "Android", (endTime - startTime).TotalSeconds, MainActivity.authentication);
            }
            catch (Exception e)
            {
                Log.Debug(TAG, e.Message);
            }
        }

        /// <summary>
        /// Elapsed time runs from startTime to the moment of this call, in milliseconds. qid
        /// defaults to an empty string when it is not given.
        /// </summary>
        public static void TrackFeatureQuality(FeatureQualityFeature feature, MobileStatusCode status, DateTime startTime, string qid = "")
        {
            try
            {
                (new WebDataRequestHandler()).RecordFeatureQualityStat((short) feature, (byte) status, (DateTime.Now - startTime).TotalMilliseconds, MainActivity.authentication, qid);
            }
            catch (Exception e)
            {
                Log.Debug(TAG, e.Message);
            }
        }

        /// <summary>
        /// These numbers are sent as short codes, so existing members must keep their values. The
        /// gaps between values are unassigned here.
        /// </summary>
        public enum FeatureQualityFeature : short
        {
            FeedStatusUpdatePost = 1, // Android
            FeedStatusUpdatePhotoUpload = 2, // Android

            MobileLike = 5,
            MobileComment = 6, //Android
            MobileClickBFO = 7, //Android
            MobileAAPCreditCard = 8, // Android
            MobileAAPPaypal = 9, // Android

            MobileProfilePhotoUpload = 10, //Android
            MobileInviteGiveGetChallenge = 11, //Android
            MobileProductListing = 12, //Android
            MobileEmailInvitation = 13, //Android
            MobileAccountBalance = 14, //Android

            MobilePushNotification = 21,
            MobileConversation = 28, //Android
            MobileNotification = 29, // Android
            MobileContacts = 30, // Android
        };

        /// <summary>
        /// Sent as a byte, so every code must stay within 0..255. Each entry is paired with its
        /// success or failure counterpart.
        /// </summary>
        public enum LoadingActivityType : byte
        {
            MobileNewsFeedLoadSuccess = 9,
            MobileNewsFeedLoadFailure = 10,

            MobileRegistrationSuccess = 18,
            MobileRegistrationFailure = 19,

            MobileCreditCardSubmissionSuccess = 20,
            // Android does not use Error Code 21
            MobileCreditCardSubmissionFailure = 22,

            MobileProfileLoadSuccess = 23,
            MobileProfileLoadFailure = 24,

            MobilePhotoUploadSuccess = 26,
            MobilePhotoUploadFailure = 27,

            MobileStatusPostSuccess = 28,
            MobileStatusPostFailure = 29,

            MobileInboxPageSuccess = 86,
            MobileInboxPageFailure = 87,

            MobileSigningInSuccess = 88,
            MobileSigningInFailure = 89,

            MobileSubmitUserPasswordSuccess = 82,
            MobileSubmitUserPasswordFailure = 83,

            MobileSubmitSecurityQuestionAnswerSuccess = 84,
            MobileSubmitSecurityQuestionAnswerFailure = 85,

            MobileManuallySignUpSucccess = 184,
            MobileManuallySignUpFailure = 185,

            MobileFacebookSignUpSuccess = 186,
            MobileFacebookSingupFailure = 187,
        };

        /// <summary>
        /// Sent as a byte with each feature-quality record.
        /// </summary>
        public enum MobileStatusCode : byte
        {
            Initial = 0,
            Success = 1,
            GenericFailure = 40,

        }
    }
}
