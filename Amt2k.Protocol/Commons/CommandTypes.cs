/*
 * Numeric command and answer codes for the panel's IP protocol, plus alias names that share values
 * with the main ones. Local commands sit in 0x10–0x1e and their answers in 0x90–0x9e. Wireless
 * device commands use 0x20 and 0x21, with answers 0xa0 and 0xa1, and the add and delete outcomes
 * reuse codes in the 0xe0 and 0xf0 ranges.
 */
namespace Amt2k.Protocol
{

    #region IP Commands

    /// <summary>
    /// Several members share one numeric value: 0xe4 is both CMD_REMOTE_LINK_SET and the delete
    /// error code, and NotFoundDevice is an alias of it. Enum.ToString on such a value may
    /// therefore give either name, and a switch cannot carry two case labels for the same value.
    /// </summary>
    public enum CommandTypes
    {
        //********************
        // CLOUD BI DIRECIONAL
        //********************
        CMD_REMOTE_ACCOUNT_INFORM = 0xe0,
        CMD_REMOTE_STATUS = 0xe3,
        CMD_REMOTE_LINK_SET = 0xe4,
        CMD_IP_COMMUNICATION = 0xe7,

        // LOCAL
        CMD_LOCAL_REFRESH = 0x10,
        CMD_LOCAL_IDENTIFY = 0x11,
        CMD_LOCAL_READ_EEPROM = 0x12,
        CMD_LOCAL_WRITE_EEPROM = 0x13,
        CMD_LOCAL_PROBLEM_STATUS = 0x14,
        CMD_LOCAL_HANG_UP = 0x15,
        CMD_LOCAL_REMOTE_ARM = 0x16,
        CMD_LOCAL_STATUS = 0x17,
        CMD_LOCAL_CLOCK_ADJUST = 0x18,
        CMD_LOCAL_MENU_FUNCTIONS = 0x19,
        CMD_LOCAL_WRITE_CUSTOM_CODES = 0x1a,
        CMD_LOCAL_BYPASS = 0x1b,
        CMD_LOCAL_CLEAN_TRIGGERED_ZONES = 0x1c,
        CMD_LOCAL_STATUS_CANCELLED_ZONES = 0x1d,
        CMD_LOCAL_SET_PGM_4_TO_19 = 0x1e,

        /// <summary>
        /// Each answer code is its request code plus 0x80; for example CMD_LOCAL_STATUS 0x17 is
        /// answered by CMD_LOCAL_STATUS_ANSWER 0x97.
        /// </summary>
        CMD_LOCAL_REFRESH_ANSWER = 0x90,
        CMD_LOCAL_READ_EEPROM_ANSWER = 0x92,
        CMD_LOCAL_WRITE_EEPROM_ANSWER = 0x93,
        CMD_LOCAL_PROBLEM_STATUS_ANSWER = 0x94,
        CMD_LOCAL_HANG_UP_ANSWER = 0x95,
        CMD_LOCAL_REMOTE_ARM_ANSWER = 0x96,
        CMD_LOCAL_STATUS_ANSWER = 0x97,
        CMD_LOCAL_CLOCK_ADJUST_ANSWER = 0x98,
        CMD_LOCAL_MENU_FUNTIONS_ANSWER = 0x99,
        CMD_LOCAL_WRITE_CUSTOM_CODES_ANSWER = 0x9a,
        CMD_LOCAL_BYPASS_ANSWER = 0x9b,
        CMD_LOCAL_CLEAN_TRIG_ZONES_ANSWER = 0x9c,
        CMD_LOCAL_CANCELLED_ZONES_ANSWER = 0x9d,
        CMD_LOCAL_PGM_SET_ANSWER = 0x9e,


        //********************
        // CLOUD BI DIRECIONAL
        //********************
        CMD_CLOUD_CONNECT = 0xe5,

         // Adiciona dispositivo RF 
        CMD_ADD_NEW_WIRELESS_DEVICE = 0x20,
        CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER = 0xa0,
        CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS = 0xfe, // Aguardando dispositivo - indica que a central está em PROGRAMAÇÃO de algum acessório Wireless
        CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE = 0xff, // Sucesso em aprendizado do dispositivo infomado
        CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF = 0xe1, // RF inválido (equivalente a não detecção do dispositivo + timeout)
        CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_EXISTS_DEVICE_ID = 0xe2, // RF já presente na base (equivalente a 'achar dispositivo repetido')
        // Deleta dispositivo RF 
        CMD_DELETE_NEW_WIRELESS_DEVICE = 0x21,
        CMD_DELETE_WIRELESS_DEVICE_ANSWER = 0xa1,
        CMD_DELETE_WIRELESS_DEVICE_ANSWER_ERROR_EXISTS_DEVICE_ID = 0xe4, // RF inexterte na base

        /// <summary>
        /// These are aliases only: each name below equals one of the wireless result codes above,
        /// so comparing against either name gives the same result.
        /// </summary>
        WIRELESSADDDEVICERETRY = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS,
        WIRELESSADDDEVICEACK = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE,
        WIRELESSADDDEVICEINVALID = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_INVALID_RF,
        WIRELESSADDDEVICEALREADYRECORDED = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_ERROR_EXISTS_DEVICE_ID,
        Repeat = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_IN_PROGRESS,
        Success = CMD_ADD_NEW_WIRELESS_DEVICE_ANSWER_DONE,
        NotFoundDevice = CMD_DELETE_WIRELESS_DEVICE_ANSWER_ERROR_EXISTS_DEVICE_ID,

    }
    #endregion
}
