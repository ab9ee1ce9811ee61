/*
 * Adapts either an SDK result or a bare flag into ISocialFriendsResult. Success is true only when
 * the SDK reported no error and returned a non-empty raw body.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace LanviZa
{
    public class SocialFaceBookResult : ISocialFriendsResult
    {
        private bool m_success;
        private bool m_cancel;
        
        private IDictionary<string, object> m_resultDictionary;

        /// <summary>
        /// For example, a cancelled login with no error and an empty body gives Success false and
        /// Cancel true.
        /// </summary>
        public SocialFaceBookResult(Facebook.Unity.IResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                m_success = false;
            }
            else
            {
                if (!string.IsNullOrEmpty(result.RawResult))
                {
                    m_success = true;

                    
                }
                else
                {
                    m_success = false;
                    
                }
            }

            // Copied regardless of which success branch ran, so a failed result can still be
            // marked as cancelled.
            m_cancel = result.Cancelled;
            
            m_resultDictionary = result.ResultDictionary;
        }

        /// <summary>
        /// Used when there is no SDK result to wrap; Cancel stays false and ResultDictionary stays
        /// null.
        /// </summary>
        public SocialFaceBookResult(bool success)
        {
            m_success = success;
        }

        public bool Success
        {
            get { return m_success; }
        }

        public bool Cancel
        {
            get { return m_cancel; }
        }
        
        public IDictionary<string, object> ResultDictionary
        {
            get { return m_resultDictionary; }
        }

        
    }
}
