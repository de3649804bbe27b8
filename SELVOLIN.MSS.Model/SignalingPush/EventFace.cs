/*
 * Property bags for a pushed face event. An EventFace carries a channel, a picture id, a send
 * count, a transfer string and a list of Event entries. Each Event nests an access result, the
 * captured face's attributes, a list of recognition results and any card read. The types hold no
 * logic and share no state, so their property names and types are the whole shape of the data.
 */
using System;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.SignalingPush
{
    public class EventFace
    {
        public int Channel { get; set; }
        /// <summary>
        /// Several events can arrive in one EventFace, and each one has its own access, face, card
        /// and image data.
        /// </summary>
        public List<Event> Events { get; set; }
        public string PicID { get; set; }
        public int SendTimes { get; set; }
        public string Transfer { get; set; }
    }

    public class Event
    {
        public AccessList AccessInfo { get; set; }
        public string Action { get; set; }
        public string Class { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Time comes in two ints: UTC and UTCMS, with the time zone kept apart as a string.
        /// </summary>
        public int UTC { get; set; }
        public int UTCMS { get; set; }
        public string TimeZone { get; set; }
        public int ObjectID { get; set; }
        /// <summary>
        /// The property is named Object but is typed FaceInfo, so it holds the face's Sex, Age and
        /// Minority values.
        /// </summary>
        public FaceInfo Object { get; set; }
        public int Pass { get; set; }
        /// <summary>
        /// Each recognition entry has its own AccessList, separate from the event-level AccessInfo.
        /// </summary>
        public List<FaceRecognizeInfo> RecognizeResults { get; set; }
        public CardInfo Card { get; set; }
        public string Image { get; set; }
        
    }

    public class CardInfo
    {
        public int AccessResult { get; set; }
        public string CardNo { get; set; }
        public string CardType { get; set; }
    }

    public class IDCardInfo
    {
        public string ID { get; set; }
        public string name { get; set; }
        public string sex { get; set; }
        public string nation { get; set; }
        public string number { get; set; }
        public string address { get; set; }
        public string office { get; set; }
        public string validTimeStart { get; set; }
        public string validTimeStop { get; set; }
        public string ProfilePic { get; set; }
    }
    public class FaceInfo
    {
        public string Sex { get; set; }
        public int Age { get; set; }
        public int Minority { get; set; }


    }

    public class FaceRecognizeInfo
    {
        public PersonInfo PersonInfo { get; set; }
        public AccessList AccessInfo { get; set; }
    }


    public class AccessList
    {
        public int PassResult { get; set; }
    }

    public class PersonInfo
    {
        public string Name { get; set; }

        public string Birthday { get; set; }

        public string Sex { get; set; }

        public string CertificateType { get; set; }

        public string ID { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public int PersonType { get; set; }
    }
}
